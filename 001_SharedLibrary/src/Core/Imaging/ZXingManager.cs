using System.Threading.Tasks;

using Android.App;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using ZXing;
using ZXing.Mobile;

namespace BririDex.Shared.Core.Integration.Imaging
{
    /// <summary>
    /// ZXingManager
    /// </summary>
    public class ZXingManager
    {
        /// <summary>
        /// Gets or sets the android application.
        /// </summary>
        /// <value>
        /// The android application.
        /// </value>
        public Application                      AndroidApplication { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZXingManager"/> class.
        /// </summary>
        public ZXingManager()
        {
            Logger.Trace("[ZXingManager:ZXingManager]");
        }

        /// <summary>
        /// Scans for a QR code.
        /// </summary>
        /// <param name="bFrontCamera">if set to <c>true</c> [front camera].</param>
        /// <returns></returns>
        public async Task<string> ScanQRCode(bool bFrontCamera = false)
        {
            Logger.Trace("[ZXingManager:ScanQRCode]");

            var                                     oScanOptions                = new MobileBarcodeScanningOptions();
            oScanOptions.PossibleFormats.Add(        BarcodeFormat.QR_CODE);
            oScanOptions.UseFrontCameraIfAvailable  = bFrontCamera;
            return                                  await Scan(oScanOptions);
        }

        /// <summary>
        /// Scans with specified scanning options.
        /// </summary>
        /// <param name="oScanOptions">The parameter o scan options.</param>
        /// <returns></returns>
        public async Task<string> Scan(MobileBarcodeScanningOptions oScanOptions = null)
        {
            string                                  sResult = null;

            Logger.Trace("[ZXingManager:Scan]");

            if (AndroidApplication != null)
            {
                MobileBarcodeScanner.Initialize (AndroidApplication);
                var                                 oScanner = new MobileBarcodeScanner();


                Logger.Trace("[ZXingManager:Scan] Initiating scan...");
                ZXing.Result                        oScanResult = null;
                if (oScanOptions != null)
                    oScanResult = await oScanner.Scan(oScanOptions);
                else
                    oScanResult = await oScanner.Scan();
                
                Logger.Trace("[ZXingManager:Scan] ...scan complete");

                if (oScanResult != null)
                {
                    sResult = oScanResult.Text;
                }
            }
            else
            {
                Logger.Trace("[ZXingManager:Scan] Failed validation");
            }

            Logger.Trace("[ZXingManager:Scan] sResult=" + StringUtilities.ForceString(sResult));
            return sResult;
        }
    }
}
