using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace QuameFen.Shared.Core.App
{
	public class Constants
	{
        public const string RANGER_HOST_PRODUCTION = @"https://www.patrolhost.example/";
        public const string RANGER_HOST_TEST = @"https://test.patrolhost.example/";

#if DEBUG
        public const string RANGER_HOST = RANGER_HOST_TEST;
#else
        public const string RANGER_HOST = RANGER_HOST_PRODUCTION;
#endif
    }
}
