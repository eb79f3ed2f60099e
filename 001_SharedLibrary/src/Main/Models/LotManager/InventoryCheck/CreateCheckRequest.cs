/*
 * Holds the input for creating an inventory check, a description and a list of lot IDs, and checks
 * it with Validate, which throws rather than returning an error.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    public class CreateCheckRequest
    {
        public string Description   { get; set; }
        public List<long> Lots      { get; set; }

        //---------------------------------------------------------------------------
        public CreateCheckRequest()
        {
            Logger.Trace("[CreateCheckRequest:CreateCheckRequest]");
      
            Description      = "";
            Lots             = new List<long>();
        }

        //---------------------------------------------------------------------------
        public string Validate()
        {
            // Validate returns null when the request passes; a failing check throws
            // ArgumentException carrying the message instead of returning it.
            string sError = null;

            // Description is tested first, so a fresh instance, with an empty Description and an
            // empty list, reports only "No Description".
            if(Description == null || Description.Length == 0)
            {
                sError = "No Description";
            }           
            else if(Lots == null || Lots.Count == 0)
            {
                sError = "One or more lots must be selected";
            }

            if(sError != null)
            {
                throw new ArgumentException(sError);
            }

            return sError;
        }

        //---------------------------------------------------------------------------
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }   
}
