/*
 * Exercises the label-printing wrapper and its drawing API against the devices folder that
 * TestDevices resets, reading back the job text files and images each print leaves under
 * devices/printed or devices/queue. Each test first sets its printers as "name,port,state" lines,
 * then prints and checks both the call's result and the lines of the job it wrote. Use deletes
 * earlier jobs, so every test resets, prints and then reads, in that order. A last class checks
 * the settings reader and writer of PublicInterface on a fresh ini file.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using QuameVex;
using TalleFen;
using Xunit;
using Api = TalleFen.JCLablePrintAPI;

namespace PrintClient.Tests
{
    public class TalleFenTests
    {
        const string Label = "{\"productArea\":\"Area 51\",\"productName\":\"Tea\",\"price\":\"9.90\"}";

        [Fact]
        public void ListsTheLabelPrintersOnline()
        {
            // Of these three, the wrapper's online list keeps only the first: the second is
            // offline, and B3S is dropped from both of the wrapper's lists.
            TestDevices.Use("B11 Label Printer,USB001,online", "B50 Label Printer,USB002,offline", "B3S,COM3,online");
            Assert.Equal(new[] { "B11 Label Printer" }, TalleFen.TalleFen.GetAllPrinters(true));
            Assert.Equal(new[] { "B11 Label Printer", "B50 Label Printer" }, TalleFen.TalleFen.GetAllPrinters(false));
            // The API's own call returns one semicolon-joined string and, unlike the wrapper,
            // keeps B3S.
            Assert.Equal("B11 Label Printer;B50 Label Printer;B3S", TalleFen.TalleFen.Api.GetAllPrinters(false));
            // With only an offline printer left, the online list is an empty array, not null.
            TestDevices.Use("B50 Label Printer,USB002,offline");
            Assert.Empty(TalleFen.TalleFen.GetAllPrinters(true));
        }

        [Fact]
        public void PrintsAProductLabelWithItsTextsInPlace()
        {
            TestDevices.UseDefaults();
            Assert.True(TalleFen.TalleFen.PrintLable(Label));
            string[] job = File.ReadAllLines(TestDevices.Printed(TestDevices.LabelPrinter)[0]);
            Assert.StartsWith("job LabelPrintAPI printer=B11 Label Printer width=5400 height=3000", job[0]);
            Assert.StartsWith("text x=700 y=600 width=800 height=600 font=default fontHeight=312 style=0", job[2]);
            Assert.EndsWith("\"Area 51\"", job[2]);
            Assert.StartsWith("text x=800 y=1600 width=1600 height=600 font=default fontHeight=600", job[3]);
            Assert.EndsWith("\"Tea\"", job[3]);
            // The price is checked only for its position and width, not its font.
            Assert.StartsWith("text x=3600 y=1600 width=1000", job[4]);
            Assert.EndsWith("\"9.90\"", job[4]);
        }

        [Fact]
        public void ALabelArrayStopsAtTheFirstFailureAndOtherJsonIsRefused()
        {
            TestDevices.UseDefaults();
            // An array prints each object as its own job, so two objects leave two job files.
            Assert.True(TalleFen.TalleFen.PrintLable("[" + Label + "," + Label + "]"));
            Assert.Equal(2, TestDevices.Printed(TestDevices.LabelPrinter).Length);
            // The second object has only a price: the call fails after the first object is printed
            // and the third is never tried, so the count goes from 2 to 3.
            Assert.False(TalleFen.TalleFen.PrintLable("[" + Label + ",{\"price\":\"1\"}," + Label + "]"));
            Assert.Equal(3, TestDevices.Printed(TestDevices.LabelPrinter).Length);
            // A non-object array item, a bare number and empty text are all refused.
            Assert.False(TalleFen.TalleFen.PrintLable("[" + Label + ",7]"));
            Assert.False(TalleFen.TalleFen.PrintLable("42"));
            Assert.False(TalleFen.TalleFen.PrintLable(""));
            // With B3S as the only printer, which the wrapper's lists leave out, even a valid
            // label fails.
            TestDevices.Use("B3S,COM3,online");
            Assert.False(TalleFen.TalleFen.PrintLable(Label));
        }

        [Fact]
        public void AnOfflinePrintersJobWaitsInItsQueue()
        {
            TestDevices.Use("B11 Label Printer,USB001,offline");
            // An offline printer still takes the job: PrintLable succeeds and the job file waits
            // in devices/queue instead of devices/printed.
            Assert.True(TalleFen.TalleFen.PrintLable(Label));
            Assert.Single(TestDevices.Queued(TestDevices.LabelPrinter));
            Assert.Empty(TestDevices.Printed(TestDevices.LabelPrinter));
        }

        [Fact]
        public void PrintsAnImageFile()
        {
            TestDevices.UseDefaults();
            // The image is written inside the devices folder, which Use does not clear.
            string image = Path.GetFullPath("devices/picture.png");
            using (var bmp = new Bitmap(8, 8)) bmp.Save(image);
            Assert.True(TalleFen.TalleFen.PrintImage(image));
            // Without a size the image is drawn at 4000 by 4000 with threshold 192, and the job
            // names the file by its full path.
            Assert.Contains("image x=0 y=0 width=4000 height=4000 threshold=192 file=\"" + image + "\"", File.ReadAllText(TestDevices.Printed(TestDevices.LabelPrinter)[0]));
            // Size 30 by 20 with orientation 90 shows up in the header as 3000 by 2000, the same
            // scale of 100 seen across these jobs.
            Assert.True(TalleFen.TalleFen.PrintImage(image, 30, 20, 90));
            Assert.StartsWith("job LabelPrintAPI printer=B11 Label Printer width=3000 height=2000 gap=0 orientation=90", File.ReadAllLines(TestDevices.Printed(TestDevices.LabelPrinter)[1])[0]);
            // Printing has written the chosen printer's name to devices/default.txt, which Use
            // deleted beforehand.
            Assert.Equal(TestDevices.LabelPrinter, File.ReadAllText("devices/default.txt").Trim());
            Assert.False(TalleFen.TalleFen.PrintImage("devices/none.png"));
        }

        [Fact]
        public void PrintsBitmapsAsPagesWithTheirImages()
        {
            TestDevices.UseDefaults();
            var bitmaps = new List<Bitmap> { new Bitmap(40, 24), new Bitmap(40, 24) };
            // 5 by 3 becomes 500 by 300 in the job; the bitmap is saved as a PNG beside the job
            // text, its pixel size noted as 40x24.
            Assert.True(TalleFen.TalleFen.JCDrawBitmap(bitmaps[0], 5, 3, 0));
            Assert.Contains("bitmap x=0 y=0 width=500 height=300 threshold=192 pixels=40x24 png=1", File.ReadAllText(TestDevices.Printed(TestDevices.LabelPrinter)[0]));
            // The batch call puts both bitmaps into one job, so job texts go from 1 to 2.
            Assert.True(TalleFen.TalleFen.JCBatchDrawBitmap(bitmaps, 5, 3, 0));
            Assert.Equal(2, TestDevices.Printed(TestDevices.LabelPrinter).Length);
            // The commit call adds two job texts, reaching 4, and PNG files total 5 across the
            // three calls; the first PNG keeps the bitmap's width of 40 pixels.
            Assert.True(TalleFen.TalleFen.JCCommitJobDrawBitmap(bitmaps, 5, 3, 0));
            Assert.Equal(4, TestDevices.Printed(TestDevices.LabelPrinter).Length);
            Assert.Equal(5, TestDevices.Printed(TestDevices.LabelPrinter, "job-*.png").Length);
            using (var page = new Bitmap(TestDevices.Printed(TestDevices.LabelPrinter, "job-*.png")[0]))
                Assert.Equal(40, page.Width);
            using (var large = new Bitmap(2000, 2000))
            {
                // Thirty jobs that draw a 2000 by 2000 bitmap and are then aborted must grow the
                // working set by less than 200 MiB (200L << 20 bytes), which checks that aborting
                // lets go of the drawn images.
                long before = Process.GetCurrentProcess().WorkingSet64;
                for (int i = 0; i < 30; i++)
                {
                    Assert.True(TalleFen.TalleFen.Api.StartJob(5, 3));
                    Assert.True(TalleFen.TalleFen.Api.DrawBitmap(large, 0, 0, 5, 3));
                    TalleFen.TalleFen.Api.AbortJob();
                }
                Assert.InRange(Process.GetCurrentProcess().WorkingSet64 - before, long.MinValue, 200L << 20);
            }

            // Offline, all three bitmap calls fail, even with an empty list, unlike PrintLable,
            // which queues the job.
            TestDevices.Use("B11 Label Printer,USB001,offline");
            Assert.False(TalleFen.TalleFen.JCDrawBitmap(bitmaps[0], 5, 3, 0));
            Assert.False(TalleFen.TalleFen.JCBatchDrawBitmap(bitmaps, 5, 3, 0));
            Assert.False(TalleFen.TalleFen.JCCommitJobDrawBitmap(new List<Bitmap>(), 5, 3, 0));
        }

        [Fact]
        public void ComposesALabelWithTheDrawingApi()
        {
            TestDevices.UseDefaults();
            var api = new Api();
            // A separate API object opened by name refuses B3S, as the wrapper's lists do.
            Assert.False(api.OpenPrinter("B3S"));
            Assert.True(api.OpenPrinter(TestDevices.LabelPrinter));
            Assert.True(api.IsPrinterOpened());
            Assert.True(api.IsPrinterOnline());
            Assert.Equal(TestDevices.LabelPrinter, api.GetPrinterName());
            api.SetParam(3, 42);
            Assert.Equal(42, api.GetParam(3));
            api.SetItemOrientation(90);
            // Right and Middle read back as Far and Center, so the enum gives these names the same
            // values.
            api.SetItemHorizontalAlignment(Api.LPA_ItemAlignment.LPA_IA_Right);
            api.SetItemVerticalAlignment(Api.LPA_ItemAlignment.LPA_IA_Middle);
            Assert.Equal(90, api.GetItemOrientation());
            Assert.Equal(Api.LPA_ItemAlignment.LPA_IA_Far, api.GetItemHorizontalAlignment());
            Assert.Equal(Api.LPA_ItemAlignment.LPA_IA_Center, api.GetItemVerticalAlignment());

            // Committing before StartJob fails.
            Assert.False(api.CommitJob());
            Assert.True(api.StartJob(50, 30));
            Assert.True(api.StartPage());
            // The job writes measurements times 100: x 1, y 2, width 30, height 5 and font height
            // 3.5 become 100, 200, 3000, 500 and 350.
            Assert.True(api.DrawText("Hi", 1, 2, 30, 5, "Sans", 3.5, Api.LPA_FontStyle.LPA_FS_Bold | Api.LPA_FontStyle.LPA_FS_Underline));
            Assert.True(api.Draw1DBarcode("123456789012", Api.LPA_BarcodeType.LPA_1DBT_EAN13, 1, 8, 30, 10));
            Assert.True(api.Draw2DQRCode("qr", 35, 2, 10, 10));
            Assert.True(api.Draw2DPdf417("pdf", 35, 15, 12, 6));
            api.EndPage();
            Assert.True(api.StartPage());
            Assert.True(api.DrawRectangle(0, 0, 50, 30));
            Assert.True(api.FillRectangle(1, 1, 2, 2));
            Assert.True(api.DrawRoundRectangle(2, 2, 10, 10, 1));
            Assert.True(api.FillRoundRectangle(3, 3, 4, 4, 0.5));
            Assert.True(api.DrawEllipse(5, 5, 6, 6));
            Assert.True(api.FillEllipse(6, 6, 2, 2));
            Assert.True(api.DrawLine(0, 29, 50, 29));
            // Without a pattern the job shows dash 50,25 and line width 50.
            Assert.True(api.DrawDashLine(0, 28, 50, 28));
            // With a count, that many pattern entries are used: 1.0, 0.5, 0.25 give 100,50,25; a
            // one-entry array with a count of 3 is refused.
            Assert.True(api.DrawDashLine(0, 27, 50, 27, 0.3, new[] { 1.0, 0.5, 0.25 }, 3));
            Assert.False(api.DrawDashLine(0, 27, 50, 27, 0.3, new[] { 1.0 }, 3));
            // DrawDashLine4 takes its four dash lengths directly: 1, 2, 3, 4 give 100,200,300,400.
            Assert.True(api.DrawDashLine4(0, 26, 50, 26, 0.3, 1, 2, 3, 4));
            // A missing image fails but leaves the job open, so the commit below still succeeds.
            Assert.False(api.DrawImage("devices/none.png", 0, 0, 5, 5));
            api.EndPage();
            Assert.True(api.CommitJob());

            string job = File.ReadAllText(TestDevices.Printed(TestDevices.LabelPrinter)[0]);
            // Pages are numbered from 1, and each page's first item follows its header on the next
            // line; the text also carries the orientation and alignments set before the job
            // started.
            Assert.Contains("page 1\ntext x=100 y=200 width=3000 height=500 font=Sans fontHeight=350 style=5 orientation=90 halign=2 valign=1 \"Hi\"", job);
            Assert.Contains("barcode type=22 x=100 y=800 width=3000 height=1000 textHeight=300", job);
            Assert.Contains("qrcode x=3500 y=200 width=1000 height=1000", job);
            Assert.Contains("pdf417 x=3500 y=1500 width=1200 height=600", job);
            // A plain rectangle is written with corner 0,0, and round ones with the radius times
            // 100, so 1 becomes 100,100 and 0.5 becomes 50,50.
            Assert.Contains("page 2\nrectangle x=0 y=0 width=5000 height=3000 corner=0,0 lineWidth=50", job);
            Assert.Contains("roundRectangle x=200 y=200 width=1000 height=1000 corner=100,100 lineWidth=50", job);
            Assert.Contains("fillRoundRectangle x=300 y=300 width=400 height=400 corner=50,50", job);
            Assert.Contains("line x1=0 y1=2800 x2=5000 y2=2800 lineWidth=50 dash=50,25", job);
            Assert.Contains("dash=100,50,25", job);
            Assert.Contains("dash=100,200,300,400", job);
            // Once the printer is closed, the object reports it as not open and refuses to start a
            // job.
            api.ClosePrinter();
            Assert.False(api.IsPrinterOpened());
            Assert.False(api.StartJob(50, 30));
        }
    }

    public class IniSettingsTests
    {
        [Fact]
        public void WritesAndReadsBackWithTheDefaultsOfEachReader()
        {
            // The settings methods get the path with backslashes, while the directory is made from
            // its slash form; the new GUID folder means the file starts out absent.
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"), "Config.ini").Replace('/', '\\');
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace('\\', '/')));
            // For a missing file or key, IniReadValue gives "localhost" and InitConfigValue an
            // empty string.
            Assert.Equal("localhost", PublicInterface.IniReadValue(file, "Template", "LastOpenPath"));
            Assert.Equal("", PublicInterface.InitConfigValue(file, "Template", "LastOpenPath"));
            // A successful write returns "1".
            Assert.Equal("1", PublicInterface.IniWriteValue(file, "/home/labels", "Template", "LastOpenPath"));
            PublicInterface.IniWriteValue(file, "English", "Language", "Default");
            // Section and key match regardless of case, so this write replaces the value read back
            // under Template/LastOpenPath.
            PublicInterface.IniWriteValue(file, "/srv/labels", "template", "lastopenpath");
            Assert.Equal("/srv/labels", PublicInterface.IniReadValue(file, "Template", "LastOpenPath"));
            Assert.Equal("English", PublicInterface.InitConfigValue(file, "Language", "Default"));
            // A missing key in an existing section still gets the reader's default.
            Assert.Equal("localhost", PublicInterface.IniReadValue(file, "Language", "Other"));
        }
    }
}
