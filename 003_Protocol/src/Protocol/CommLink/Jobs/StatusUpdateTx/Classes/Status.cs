/*
 * Holds a status ID, mileage and an optional time, where the time is written through a text proxy.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "status")]
  public class Status
  {
    public Status()
    {
    }

    [XmlIgnore]
    public DateTime? Time { get; set; }

    /// <summary>
    /// Writes Time in the sortable yyyy-MM-ddTHH:mm:ss form, or as an empty element when Time is
    /// null. The setter discards its input, so reading XML never fills Time.
    /// </summary>
    [XmlElement(ElementName = "time")]
    public string TimeAsString
    {
      get
      {
        if (Time.HasValue)
        {
          return Time.Value.ToString("s");
        }
        else
          return string.Empty;
      }
      set { }
    }

    [XmlElement(ElementName = "statusID")]
    public string StatusID { get; set; } = string.Empty;

    [XmlElement(ElementName = "mileage")]
    public string Mileage { get; set; } = string.Empty;
	}
}
