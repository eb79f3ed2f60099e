using System;

namespace QuameFen.Shared.Common.Extensions
{
    public static class DateTimeExtensions
    {

        #region Public Static Methods

        /// <summary>
        /// Extension for DateTime to provide a method to remove millseconds from DateTime object.
        /// 
        /// (e.g) DateTime? NowWithMiliSeconds = DateTime.Now
        /// DateTime? NowNoMiliSeconds = NowWithMiliSeconds.RemoveMilliseconds()
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime? RemoveMilliseconds(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            return dateTime.Value.RemoveMilliseconds();
        }

        /// <summary>
        /// Extension for DateTime to provide a method to remove millseconds from DateTime object.
        /// 
        /// example) DateTime NowWithMiliSeconds = DateTime.Now
        /// DateTime NowNoMiliSeconds = NowWithMiliSeconds.RemoveMilliseconds()
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static DateTime RemoveMilliseconds(this DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Kind);
        }

        #endregion Public Static Methods
    }

}
