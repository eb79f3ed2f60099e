using System;
using System.Reflection;


namespace QuameFen.Shared.Common.Extensions
{
    public static class AssemblyExtensions
    {
        #region Public Static Methods
        /// <summary>
        /// Extension to Get the version from the Assemply Object
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string GetVersion(this Assembly assembly, string prefix = "v")
        {

            AssemblyName assemblyName = new AssemblyName(assembly.FullName);

            return string.Format("{0}{1}.{2}.{3}.{4}", prefix, assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build, assemblyName.Version.Revision);
        }
        #endregion Public Static Methods




    }

}
