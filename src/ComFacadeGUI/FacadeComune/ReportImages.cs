/*
 * Exposes a C1Report's pages as images. GetImage draws one page at a chosen width and returns it
 * encoded in a MemoryStream rewound to the start. BeginUpdate and EndUpdate switch the report's
 * text-rendering and resolution settings on and back.
 */
using System.Drawing;
using C1.C1Report;
using System.IO;
using System.Drawing.Imaging;
using System.Collections;

namespace ComFacadeGUI.FacadeComune
{
	public class ReportImages
	{
		private C1.C1Report.C1Report mReport;
		public int Count
		{
			get { return mReport.GetPageCount(); }
		}
		public ReportImages(C1.C1Report.C1Report report)
		{
			this.mReport = report;
		}
		public void BeginUpdate()
		{
			mReport.UseGdiPlusTextRendering = true;
			mReport.UsePrinterResolution = false;
		}
		public void EndUpdate()
		{
			mReport.UseGdiPlusTextRendering = false;
			mReport.UsePrinterResolution = true;
		}
		public Stream GetImage(int index, ImageFormat format, int dimension)
		{
			Stream result = new MemoryStream();
			Image meta = mReport.GetPageImage(index);
			Size size = meta.Size;
			// The height keeps the page's aspect ratio: an 800x1100 page at dimension 400 gives
			// scale 0.5 and a 400x550 bitmap.
			double scale = (double)dimension / size.Width;
			size.Width = dimension;
			size.Height = (int)(size.Height * scale);
			using (Bitmap bitmp = new Bitmap(size.Width, size.Height))
			{
				using (Graphics g = Graphics.FromImage(bitmp))
				{
					g.DrawImage(meta, 0, 0, size.Width, size.Height);
					bitmp.Save(result, format);
					result.Position = 0;
					return result;
				}
			}
		}
		public IEnumerable GetImages()
		{
			return mReport.GetPageImages();
		}
	}
}
