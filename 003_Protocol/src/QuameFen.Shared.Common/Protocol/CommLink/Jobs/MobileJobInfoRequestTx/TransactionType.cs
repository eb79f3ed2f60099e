/*
 * Transaction kinds keyed by the text codes "1" to "6". Decoding "7", or any text that matches
 * nothing, gives Unknown, and GetCode on Unknown gives back its name because its code is empty.
 */
using QuameFen.Shared.Common.Attributes;
using System;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    /// <summary>
    /// A verbose description of the Call Type
    /// </summary>
    public enum TransactionType
    {
        [RangerEnumValue(Code = "")]
        Unknown,

        [RangerEnumValue(Code = "1")]
        NewMotorClub,

        [RangerEnumValue(Code = "2")]
        AssignedCall,

        [RangerEnumValue(Code = "3")]
        ChangeDispatcher,

        [RangerEnumValue(Code = "4")]
        CSRCall,

        [RangerEnumValue(Code = "5")]
        UpdatedCall,

        [RangerEnumValue(Code = "6")]
        ClericalMode
    }
}
