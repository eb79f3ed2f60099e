/*
 * Lets a type expose a settable timestamp of its last alert.
 */
using System;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Common
{
    public interface ILastAlertDateTime
    {
        DateTime LastAlertDateTime { get; set; }
    }
}
