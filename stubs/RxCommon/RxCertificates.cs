// Stand-in for the host's common media library, which is not available.

namespace RxCommon.Utils
{
    public static class RxCertificates
    {
        /// <summary>
        /// The product name, used as a message box title.
        /// </summary>
        public static string ProductName { get; } = "RcTools";
    }
}
