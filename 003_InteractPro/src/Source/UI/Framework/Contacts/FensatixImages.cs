using System.Drawing;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of a person (blank placeholders).
    /// </summary>
    public static class FensatixImages
    {
        public static Bitmap LargeCircledPersonImage => PlaceholderArt.GetImage("LargeCircledPersonImage", 48);
        public static Bitmap LargePersonAvatar => PlaceholderArt.GetImage("LargePersonAvatar", 48);
        public static Bitmap LargePersonImage => PlaceholderArt.GetImage("LargePersonImage", 48);
        public static Bitmap LargeCsvBlackAndWhiteImage => PlaceholderArt.GetImage("LargeCsvBlackAndWhiteImage", 48);
        public static Bitmap LargeCsvCallingImage => PlaceholderArt.GetImage("LargeCsvCallingImage", 48);
        public static Bitmap LargeCsvDndImage => PlaceholderArt.GetImage("LargeCsvDndImage", 48);
        public static Bitmap LargeCsvImage => PlaceholderArt.GetImage("LargeCsvImage", 48);
        public static Bitmap LargeDefaultPersonBlackAndWhiteImage => PlaceholderArt.GetImage("LargeDefaultPersonBlackAndWhiteImage", 48);
        public static Bitmap LargeDefaultPersonCallingImage => PlaceholderArt.GetImage("LargeDefaultPersonCallingImage", 48);
        public static Bitmap LargeDefaultPersonDndImage => PlaceholderArt.GetImage("LargeDefaultPersonDndImage", 48);
        public static Bitmap LargeDefaultPersonImage => PlaceholderArt.GetImage("LargeDefaultPersonImage", 48);
        public static Bitmap LargeJpegBlackAndWhiteImage => PlaceholderArt.GetImage("LargeJpegBlackAndWhiteImage", 48);
        public static Bitmap LargeJpegCallingImage => PlaceholderArt.GetImage("LargeJpegCallingImage", 48);
        public static Bitmap LargeJpegDndImage => PlaceholderArt.GetImage("LargeJpegDndImage", 48);
        public static Bitmap LargeJpegImage => PlaceholderArt.GetImage("LargeJpegImage", 48);
        public static Bitmap LargeMdbBlackAndWhiteImage => PlaceholderArt.GetImage("LargeMdbBlackAndWhiteImage", 48);
        public static Bitmap LargeMdbCallingImage => PlaceholderArt.GetImage("LargeMdbCallingImage", 48);
        public static Bitmap LargeMdbDndImage => PlaceholderArt.GetImage("LargeMdbDndImage", 48);
        public static Bitmap LargeMdbImage => PlaceholderArt.GetImage("LargeMdbImage", 48);
        public static Bitmap LargePabBlackAndWhiteImage => PlaceholderArt.GetImage("LargePabBlackAndWhiteImage", 48);
        public static Bitmap LargePabCallingImage => PlaceholderArt.GetImage("LargePabCallingImage", 48);
        public static Bitmap LargePabDndImage => PlaceholderArt.GetImage("LargePabDndImage", 48);
        public static Bitmap LargePabImage => PlaceholderArt.GetImage("LargePabImage", 48);
        public static Bitmap LargePcbBlackAndWhiteImage => PlaceholderArt.GetImage("LargePcbBlackAndWhiteImage", 48);
        public static Bitmap LargePcbCallingImage => PlaceholderArt.GetImage("LargePcbCallingImage", 48);
        public static Bitmap LargePcbDndImage => PlaceholderArt.GetImage("LargePcbDndImage", 48);
        public static Bitmap LargePcbImage => PlaceholderArt.GetImage("LargePcbImage", 48);
        public static Bitmap LargeWabBlackAndWhiteImage => PlaceholderArt.GetImage("LargeWabBlackAndWhiteImage", 48);
        public static Bitmap LargeWabCallingImage => PlaceholderArt.GetImage("LargeWabCallingImage", 48);
        public static Bitmap LargeWabDndImage => PlaceholderArt.GetImage("LargeWabDndImage", 48);
        public static Bitmap LargeWabImage => PlaceholderArt.GetImage("LargeWabImage", 48);
        public static Bitmap MediumCsvBlackAndWhiteImage => PlaceholderArt.GetImage("MediumCsvBlackAndWhiteImage", 32);
        public static Bitmap MediumCsvCallingImage => PlaceholderArt.GetImage("MediumCsvCallingImage", 32);
        public static Bitmap MediumCsvDndImage => PlaceholderArt.GetImage("MediumCsvDndImage", 32);
        public static Bitmap MediumCsvImage => PlaceholderArt.GetImage("MediumCsvImage", 32);
        public static Bitmap MediumDefaultPersonBlackAndWhiteImage => PlaceholderArt.GetImage("MediumDefaultPersonBlackAndWhiteImage", 32);
        public static Bitmap MediumDefaultPersonCallingImage => PlaceholderArt.GetImage("MediumDefaultPersonCallingImage", 32);
        public static Bitmap MediumDefaultPersonDndImage => PlaceholderArt.GetImage("MediumDefaultPersonDndImage", 32);
        public static Bitmap MediumDefaultPersonImage => PlaceholderArt.GetImage("MediumDefaultPersonImage", 32);
        public static Bitmap MediumJpegBlackAndWhiteImage => PlaceholderArt.GetImage("MediumJpegBlackAndWhiteImage", 32);
        public static Bitmap MediumJpegCallingImage => PlaceholderArt.GetImage("MediumJpegCallingImage", 32);
        public static Bitmap MediumJpegDndImage => PlaceholderArt.GetImage("MediumJpegDndImage", 32);
        public static Bitmap MediumJpegImage => PlaceholderArt.GetImage("MediumJpegImage", 32);
        public static Bitmap MediumMdbBlackAndWhiteImage => PlaceholderArt.GetImage("MediumMdbBlackAndWhiteImage", 32);
        public static Bitmap MediumMdbCallingImage => PlaceholderArt.GetImage("MediumMdbCallingImage", 32);
        public static Bitmap MediumMdbDndImage => PlaceholderArt.GetImage("MediumMdbDndImage", 32);
        public static Bitmap MediumMdbImage => PlaceholderArt.GetImage("MediumMdbImage", 32);
        public static Bitmap MediumPabBlackAndWhiteImage => PlaceholderArt.GetImage("MediumPabBlackAndWhiteImage", 32);
        public static Bitmap MediumPabCallingImage => PlaceholderArt.GetImage("MediumPabCallingImage", 32);
        public static Bitmap MediumPabDndImage => PlaceholderArt.GetImage("MediumPabDndImage", 32);
        public static Bitmap MediumPabImage => PlaceholderArt.GetImage("MediumPabImage", 32);
        public static Bitmap MediumPcbBlackAndWhiteImage => PlaceholderArt.GetImage("MediumPcbBlackAndWhiteImage", 32);
        public static Bitmap MediumPcbCallingImage => PlaceholderArt.GetImage("MediumPcbCallingImage", 32);
        public static Bitmap MediumPcbDndImage => PlaceholderArt.GetImage("MediumPcbDndImage", 32);
        public static Bitmap MediumPcbImage => PlaceholderArt.GetImage("MediumPcbImage", 32);
        public static Bitmap MediumWabBlackAndWhiteImage => PlaceholderArt.GetImage("MediumWabBlackAndWhiteImage", 32);
        public static Bitmap MediumWabCallingImage => PlaceholderArt.GetImage("MediumWabCallingImage", 32);
        public static Bitmap MediumWabDndImage => PlaceholderArt.GetImage("MediumWabDndImage", 32);
        public static Bitmap MediumWabImage => PlaceholderArt.GetImage("MediumWabImage", 32);
        public static Bitmap SmallCsvBlackAndWhiteImage => PlaceholderArt.GetImage("SmallCsvBlackAndWhiteImage", 16);
        public static Bitmap SmallCsvCallingImage => PlaceholderArt.GetImage("SmallCsvCallingImage", 16);
        public static Bitmap SmallCsvDndImage => PlaceholderArt.GetImage("SmallCsvDndImage", 16);
        public static Bitmap SmallCsvImage => PlaceholderArt.GetImage("SmallCsvImage", 16);
        public static Bitmap SmallDefaultPersonBlackAndWhiteImage => PlaceholderArt.GetImage("SmallDefaultPersonBlackAndWhiteImage", 16);
        public static Bitmap SmallDefaultPersonCallingImage => PlaceholderArt.GetImage("SmallDefaultPersonCallingImage", 16);
        public static Bitmap SmallDefaultPersonDndImage => PlaceholderArt.GetImage("SmallDefaultPersonDndImage", 16);
        public static Bitmap SmallDefaultPersonImage => PlaceholderArt.GetImage("SmallDefaultPersonImage", 16);
        public static Bitmap SmallJpegBlackAndWhiteImage => PlaceholderArt.GetImage("SmallJpegBlackAndWhiteImage", 16);
        public static Bitmap SmallJpegCallingImage => PlaceholderArt.GetImage("SmallJpegCallingImage", 16);
        public static Bitmap SmallJpegDndImage => PlaceholderArt.GetImage("SmallJpegDndImage", 16);
        public static Bitmap SmallJpegImage => PlaceholderArt.GetImage("SmallJpegImage", 16);
        public static Bitmap SmallMdbBlackAndWhiteImage => PlaceholderArt.GetImage("SmallMdbBlackAndWhiteImage", 16);
        public static Bitmap SmallMdbCallingImage => PlaceholderArt.GetImage("SmallMdbCallingImage", 16);
        public static Bitmap SmallMdbDndImage => PlaceholderArt.GetImage("SmallMdbDndImage", 16);
        public static Bitmap SmallMdbImage => PlaceholderArt.GetImage("SmallMdbImage", 16);
        public static Bitmap SmallPabBlackAndWhiteImage => PlaceholderArt.GetImage("SmallPabBlackAndWhiteImage", 16);
        public static Bitmap SmallPabCallingImage => PlaceholderArt.GetImage("SmallPabCallingImage", 16);
        public static Bitmap SmallPabDndImage => PlaceholderArt.GetImage("SmallPabDndImage", 16);
        public static Bitmap SmallPabImage => PlaceholderArt.GetImage("SmallPabImage", 16);
        public static Bitmap SmallPcbBlackAndWhiteImage => PlaceholderArt.GetImage("SmallPcbBlackAndWhiteImage", 16);
        public static Bitmap SmallPcbCallingImage => PlaceholderArt.GetImage("SmallPcbCallingImage", 16);
        public static Bitmap SmallPcbDndImage => PlaceholderArt.GetImage("SmallPcbDndImage", 16);
        public static Bitmap SmallPcbImage => PlaceholderArt.GetImage("SmallPcbImage", 16);
        public static Bitmap SmallWabBlackAndWhiteImage => PlaceholderArt.GetImage("SmallWabBlackAndWhiteImage", 16);
        public static Bitmap SmallWabCallingImage => PlaceholderArt.GetImage("SmallWabCallingImage", 16);
        public static Bitmap SmallWabDndImage => PlaceholderArt.GetImage("SmallWabDndImage", 16);
        public static Bitmap SmallWabImage => PlaceholderArt.GetImage("SmallWabImage", 16);
    }
}
