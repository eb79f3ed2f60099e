// Stand-in for ZXing.Net.Mobile (ZXing.Mobile): no camera; a scan returns the text a test or device has preset.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool UseFrontCameraIfAvailable { get; set; }
    }

    /// <summary>Scan answers with NextText (read as the first format asked for, else QR), or null (cancelled) when none is preset; a preset is used once.</summary>
    public class MobileBarcodeScanner
    {
        public static string NextText { get; set; }

        public static void Initialize(Android.App.Application app)
        {
        }

        public Task<Result> Scan() => Scan(new MobileBarcodeScanningOptions());

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            string sText = NextText;
            NextText = null;
            BarcodeFormat eFormat = options.PossibleFormats.Count > 0 ? options.PossibleFormats[0] : BarcodeFormat.QR_CODE;
            return Task.FromResult(sText == null ? null : new Result(sText, null, null, eFormat));
        }
    }
}
