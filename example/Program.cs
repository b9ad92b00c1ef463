/*
 * Runs the preview handler's parts from the command line. It sets the product to InDesign and
 * reads the licence, and stops with exit code 1 unless the licence is licensed or a trial whose
 * days left are not negative. It then loads the document named by the first argument and prints
 * its page previews, fonts, swatches, links and file information. Only after that listing, and
 * only when a second argument is given, does it try to register that key and print the outcome.
 */
using System;
using Common;
using IndesignPreviewHandler;
using ObbeLia;

namespace Example
{
    /// <summary>
    /// Plays the preview handler's caller: checks the trial licence, then prints what the parts
    /// read from the document. Usage: Example.exe DOCUMENT [LICENCE-KEY]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The product type is set before ProductLicense is read. LicenceTests expects that
            // read to throw while the type is ProductType.INVALID.
            LicenseManager.SetProductType(ProductType.INDESIGN);
            LicenseMode mode = LicenseManager.ProductLicense.mode;
            Console.WriteLine("Licence: " + mode);
            Console.WriteLine("Trial days left: " + LicenseManager.TrialDaysLeft);
            // This passes for LICENSED, or for TRIAL with TrialDaysLeft of 0 or more. A trial with
            // 0 days left still runs, while one at -3 (installed ten days ago, as in LicenceTests)
            // stops here.
            if (mode != LicenseMode.LICENSED && (mode != LicenseMode.TRIAL || LicenseManager.TrialDaysLeft < 0))
            {
                Console.WriteLine(Constant.MSG_TRIALEXPIRED);
                return 1;
            }

            IndesignFileHandler document = new IndesignFileHandler();
            // Loading fills the lists and file information read below. Per DocumentTests, a
            // missing file or one without XMP leaves the lists empty rather than throwing.
            document.LoadIndesignDocument(args[0]);
            Console.WriteLine(Constant.ThumbsView + ":");
            foreach (FullView page in document.PreviewList)
                Console.WriteLine("  page " + page.PageNumber + ": " + page.Format + " " + page.Width + "x" + page.Height);
            Console.WriteLine(Constant.Fonts + ":");
            foreach (IndesignFileFont font in document.FontList)
                Console.WriteLine("  " + font.fontName + " (" + font.fontFamily + ", " + font.fontFace + ", " + font.fontType + ", " + font.versionString + ", " + font.fontFileName + ")");
            Console.WriteLine(Constant.Colors + ":");
            foreach (IndesignFileColor color in document.ColorList)
            {
                // RGB swatches print as a hex colour made of three two-digit codes, so 20, 40, 200
                // gives #1428C8. Each channel is truncated to int and clamped to a byte. Any other
                // mode prints the four CMYK channels.
                string channels = color.mode == ColorMode.RGB
                    ? "#" + ImageHelper.GetColorCode((int)color.red) + ImageHelper.GetColorCode((int)color.green) + ImageHelper.GetColorCode((int)color.blue)
                    : "C" + color.cyan + " M" + color.magenta + " Y" + color.yellow + " K" + color.black;
                Console.WriteLine("  " + color.swatchName + " " + color.mode + " " + color.type + " " + channels);
            }
            Console.WriteLine(Constant.Links + ":");
            foreach (IndesignFileLinks link in document.LinksList)
                Console.WriteLine("  " + link.LocalPath + " (" + link.linkForm + ", " + link.placedXResolution + "x" + link.placedYResolution + " per " + link.placedResolutionUnit + ")");
            IndesignFileInformation info = document.IndesignFileInfo;
            Console.WriteLine("File: " + info.fileName + ", " + info.size + ", created " + info.CreateDate + ", modified " + info.ModifyDate + ", metadata " + info.MetadataDate + ", by " + info.CreatorTool);

            // Registration comes after the listing, so the document has already been shown under
            // the licence checked above.
            if (args.Length > 1)
            {
                LicenseManager.SetLicenseKEY(args[1]);
                // On failure errorString carries the service's explanation, such as the refusal
                // text LicenceTests expects.
                if (LicenseManager.RegisterProduct())
                    Console.WriteLine(Constant.MSG_REGISTERSUCESSFUL);
                else
                    Console.WriteLine(Constant.MSG_FAILEDTOREGISTER + " " + LicenseManager.errorString);
            }
            // The exit code is 0 even when registration is refused; only an ended licence gives 1.
            return 0;
        }
    }
}
