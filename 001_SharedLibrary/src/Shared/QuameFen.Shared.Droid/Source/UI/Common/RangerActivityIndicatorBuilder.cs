/*
 * Drives an activity indicator layout by finding its label and cancel-button views once, hiding
 * them all, and then letting callers turn on only the parts they need. Each setter makes its view
 * visible, fills it, and returns the builder so calls chain, e.g. new
 * RangerActivityIndicatorBuilder(v).SetTopLabel("Loading").SetCancel(h). A view missing from the
 * layout, or a null root view, leaves its reference null, and the matching setter then does
 * nothing.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common
{
    using Android.Views;
    using Android.Widget;

    using BririDex.Shared.Droid.UI;

    using System;

    public class RangerActivityIndicatorBuilder : ActivityIndicatorBuilder
    {
        //
        // Protected...
        //

        protected View m_oView;
        protected TextView m_oTopLabel;
        protected TextView m_oBottomLabel;
        protected TextView m_oBottomSmallLabel;
        protected Button m_oCancelButton;

        //
        // Public...
        //

        public RangerActivityIndicatorBuilder(View oView)
        {
            m_oView = oView;
            // References must be found before HideAll, which hides the views through them.
            InitiailizeReferences();
            HideAll();
        }

        //
        // Protected
        //

        protected void InitiailizeReferences()
        {
            if (m_oView != null)
            {
                m_oTopLabel = m_oView.FindViewById<TextView>(Resource.Id.ranger_shared_activityindicator_above_text);
                m_oBottomLabel = m_oView.FindViewById<TextView>(Resource.Id.ranger_shared_activityindicator_below_text);
                m_oBottomSmallLabel = m_oView.FindViewById<TextView>(Resource.Id.ranger_shared_activityindicator_below_small_text);
                m_oCancelButton = m_oView.FindViewById<Button>(Resource.Id.ranger_shared_activityindicator_cancel_button);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the view is null, so callers need not check
        /// first.
        /// </summary>
        protected bool SetViewState(View oView, ViewStates eViewState)
        {
            bool bSuccess = false;

            if (oView != null)
            {
                oView.Visibility = eViewState;
                bSuccess = true;
            }

            return bSuccess;
        }

        protected void HideAll()
        {
            SetViewState(m_oTopLabel, ViewStates.Gone);
            SetViewState(m_oBottomLabel, ViewStates.Gone);
            SetViewState(m_oBottomSmallLabel, ViewStates.Gone);
            SetViewState(m_oCancelButton, ViewStates.Gone);
        }

        /// <summary>
        /// Same null rule as SetViewState: false and no change when the TextView is null.
        /// </summary>
        protected bool SetTextViewText(TextView oTextView, string sText)
        {
            bool bSuccess = false;

            if (oTextView != null)
            {
                oTextView.Text = sText;
                bSuccess = true;
            }

            return bSuccess;
        }

        //
        // Public
        //

        public override RangerActivityIndicatorBuilder SetTopLabel(string sText)
        {
            SetViewState(m_oTopLabel, ViewStates.Visible);
            SetTextViewText(m_oTopLabel, sText);

            return this;
        }

        public override RangerActivityIndicatorBuilder SetBottomLabel(string sText)
        {
            SetViewState(m_oBottomLabel, ViewStates.Visible);
            SetTextViewText(m_oBottomLabel, sText);

            return this;
        }

        public RangerActivityIndicatorBuilder SetBottomSmallLabel(string sText)
        {
            SetViewState(m_oBottomSmallLabel, ViewStates.Visible);
            SetTextViewText(m_oBottomSmallLabel, sText);

            return this;
        }

        /// <summary>
        /// Unlike the label setters, this checks the button itself. Each call adds another Click
        /// handler and none is removed, so calling it twice runs both handlers on one tap.
        /// </summary>
        public RangerActivityIndicatorBuilder SetCancel(EventHandler oHandler)
        {
            if (m_oCancelButton != null)
            {
                SetViewState(m_oCancelButton, ViewStates.Visible);
                m_oCancelButton.Click += oHandler;
            }

            return this;
        }
    }
}
