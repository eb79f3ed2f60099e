using Android.App;
using Android.Views;
using Android.Widget;
using Shared.Droid;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// The Android stand-in builds a screen from the project's layout XML.
    /// </summary>
    [Collection("App")]
    public class AndroidHostTests
    {
        [Fact]
        public void LoginLayoutInflatesWithItsViewsById()
        {
            View oView = LayoutInflater.From(new Activity()).Inflate(Resource.Layout.ranger_login_fragment, null);

            Assert.Equal("Username", oView.FindViewById<EditText>(Resource.Id.login_fragment_username_edit).Hint);
            Assert.Equal("Log In", oView.FindViewById<Button>(Resource.Id.login_fragment_login_button).Text);
            Assert.True(oView.FindViewById<RadioButton>(Resource.Id.login_fragment_radio_user).Checked);
            Assert.NotNull(oView.FindViewById<Button>(Resource.Id.ranger_shared_activityindicator_cancel_button));

            oView.FindViewById(Resource.Id.login_fragment_radio_driver).PerformClick();

            Assert.True(oView.FindViewById<RadioButton>(Resource.Id.login_fragment_radio_driver).Checked);
            Assert.False(oView.FindViewById<RadioButton>(Resource.Id.login_fragment_radio_user).Checked);
        }
    }
}
