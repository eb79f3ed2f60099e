using System.Collections.Generic;

using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Lists;

using TinyIoC;

using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.Main
{
    public class RangerMainFragment : BaseFragment
    {

        

        // ==================================================
        #region List Items

        public class MainListItem
        {
            public int Id { get; set; }
            public int ImageId1 { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }

            // -------------------------------------------------
            public override string ToString()
            {
                return StringUtilities.GetProperties(this);
            }
        }

        public class MainListAdapter : BaseListCollectionAdapter<MainListItem>
        {
            public override int GetItemViewType(int position)
            {
                return global::Shared.Droid.Resource.Layout.ranger_main_fragment_list_listitem;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {

                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] iPosition=" + iPosition);

                MainListItem oItem = this[iPosition];

                if (oItem != null)
                {
                    Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] oItem=" + oItem);

                    ImageView oImageView1 = oView.FindViewById<ImageView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_image1);
                    if (oImageView1 != null)
                    {
                        oImageView1.SetImageResource(oItem.ImageId1);
                    }

                    TextView oTextViewLine1 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_text_line1);
                    if (oTextViewLine1 != null)
                    {
                        oTextViewLine1.Text = oItem.Line1.ForceString();
                    }
                    TextView oTextViewLine2 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_text_line2);
                    if (oTextViewLine2 != null)
                    {
                        oTextViewLine2.Text = oItem.Line2.ForceString();
                    }
                }

                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] Done");

                return oView;
            }
        }

        #endregion
        // ==================================================



        // **************************************************
        #region Screen Change Handlers

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerMainFragment:UfPrepareForm]");

            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_main_fragment, oContainer, false);
        }

        #endregion
        // --------------------------------------------------


    }
}
