/*
 * Adds text to a StringBuilder with the newline before it, the same format StringBuilderLogger
 * uses.
 */
using System;
using System.Text;

namespace QuameFen.Shared.Common.Extensions
{
    public static class StringBuilderExtensions
    {
        #region Public Static Methods

        public static void writeLine(this StringBuilder sb, string msg)
        {
            sb.Append(Environment.NewLine + msg);
        }

        #endregion Public Static Methods
    }
}
