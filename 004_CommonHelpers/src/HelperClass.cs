namespace CommonHelpers
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Xml.Serialization;
	using DocumentFormat.OpenXml;
	using DocumentFormat.OpenXml.Packaging;
	using DocumentFormat.OpenXml.Wordprocessing;
	using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
	using A = DocumentFormat.OpenXml.Drawing;
	using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

	/// <summary>
	/// Helpers shared by every device part: OIDs, bits, versions, addresses, country codes, files,
	/// screenshots and documents.
	/// </summary>
	public static class HelperClass
	{
		/// <summary>
		/// The OID of one unit from a template OID: the components that follow preTag are replaced,
		/// in order, by the indices (RF index, slave index, amplifier index; or a switch index).
		/// Example: ("1.3.6.1.4.1.38142.5.1.1.2.103.4.1.4.5.7.0", "1.3.6.1.4.1.38142.5.1.1.2.103.4", 2, 5)
		/// gives "1.3.6.1.4.1.38142.5.1.1.2.103.4.2.5.5.7.0". A leading dot of the template is kept.
		/// A preTag ending in the scalar instance ".0" (013, 014 and 027 CenterAlarms use
		/// "...15.4.0" for OIDs "...15.4.1.4...") stands for its parent: the indices follow "...15.4".
		/// Throws ArgumentException when the OID does not start with preTag or has too few components
		/// after it: the devices' OID validators rely on that.
		/// </summary>
		public static string GenerateOid(string oid, string preTag, params int[] indices)
		{
			string lead = oid.StartsWith(".") ? "." : string.Empty;
			string[] parts = oid.Trim('.').Split('.');
			string prefix = preTag.Trim('.');
			string[] pre = (prefix.EndsWith(".0") ? prefix.Substring(0, prefix.Length - 2) : prefix).Split('.');
			if (parts.Length < pre.Length + indices.Length || !parts.Take(pre.Length).SequenceEqual(pre))
			{
				throw new ArgumentException(string.Format("OID {0} is not below {1}", oid, preTag));
			}
			for (int i = 0; i < indices.Length; i++)
			{
				parts[pre.Length + i] = indices[i].ToString(CultureInfo.InvariantCulture);
			}
			return lead + string.Join(".", parts);
		}

		/// <summary>
		/// True when bit number bit (0 is the least significant) of value is set.
		/// </summary>
		public static bool BitFromInt32(this int value, int bit)
		{
			return ((value >> bit) & 1) == 1;
		}

		public static bool BitFromUInt32(this uint value, int bit)
		{
			return ((value >> bit) & 1) == 1;
		}

		private static Dictionary<string, string> _frequencyCodes;

		/// <summary>
		/// The band limits of a frequency (country) code, in MHz: FREQUP1MIN, FREQDOWN1MIN and
		/// BANDWIDTH always, and whatever further keys the code gives (FREQUP2MIN, FREQDOWN2MIN,
		/// BANDWIDTH2 for a second band, BANDWIDTHUP1/BANDWIDTHDOWN1, AMPCOMPFREQSTEP).
		/// A device code ("390", "F0149") is looked up in FrequencyCodes.txt beside this assembly, one
		/// line per code: the code, then its limits as KEY=value entries separated by ';', values in
		/// MHz with '.' as the decimal point, e.g. "390 FREQUP1MIN=380;FREQDOWN1MIN=390;BANDWIDTH=10".
		/// A text that is no code of the file is read as such entries itself. Keys are not
		/// case-sensitive. Entries without '=' or with a value that is not a number are skipped, so
		/// an unknown code gives 0 for the three base keys: the callers index them without checking.
		/// BANDWIDTHUP1 and BANDWIDTHDOWN1 default to BANDWIDTH.
		/// </summary>
		public static Dictionary<string, double> ProcessCountryCode(string countrycode)
		{
			_frequencyCodes = _frequencyCodes ?? File.ReadLines(Path.Combine(Path.GetDirectoryName(typeof(HelperClass).Assembly.Location), "FrequencyCodes.txt"))
				.Select(x => x.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries)).Where(x => x.Length == 2 && !x[0].StartsWith("#")).ToDictionary(x => x[0], x => x[1]);
			_frequencyCodes.TryGetValue((countrycode ?? string.Empty).Trim(), out string limits);
			countrycode = limits ?? countrycode;
			var result = new Dictionary<string, double>();
			foreach (string entry in (countrycode ?? string.Empty).Split(';'))
			{
				string[] pair = entry.Split('=');
				double value;
				if (pair.Length == 2 && double.TryParse(pair[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					result[pair[0].Trim().ToUpperInvariant()] = value;
				}
			}
			foreach (string key in new[] { "FREQUP1MIN", "FREQDOWN1MIN", "BANDWIDTH" })
			{
				if (!result.ContainsKey(key))
					result[key] = 0;
			}
			foreach (string key in new[] { "BANDWIDTHUP1", "BANDWIDTHDOWN1" })
			{
				if (!result.ContainsKey(key))
					result[key] = result["BANDWIDTH"];
			}
			return result;
		}

		/// <summary>
		/// The first run of dot-separated numbers in the text ("V1.7.5" gives 1.7.5.0), with all four
		/// components set so that it compares as expected with new Version(2, 0, 0, 0) as well as
		/// new Version(3, 0). Null, empty or text without a number gives 0.0.0.0.
		/// </summary>
		public static Version ConvertToversion(string versiontext)
		{
			Match match = Regex.Match(versiontext ?? string.Empty, @"\d+(\.\d+){0,3}");
			int[] parts = new int[4];
			if (match.Success)
			{
				string[] numbers = match.Value.Split('.');
				for (int i = 0; i < numbers.Length; i++)
				{
					int.TryParse(numbers[i], out parts[i]);
				}
			}
			return new Version(parts[0], parts[1], parts[2], parts[3]);
		}

		/// <summary>
		/// The first number in the text, with its decimals ("HW 2.1" gives 2.1); 0 when there is none.
		/// </summary>
		public static double GetVersion(string versiontext)
		{
			Match match = Regex.Match(versiontext ?? string.Empty, @"\d+(\.\d+)?");
			return match.Success ? double.Parse(match.Value, CultureInfo.InvariantCulture) : 0;
		}

		/// <summary>
		/// True only for a dotted IPv4 address of four numbers ("192.168.0.1"); IPAddress.TryParse
		/// alone would also take "1" or "10.1".
		/// </summary>
		public static bool IpParser(string iptext, out IPAddress address)
		{
			address = null;
			if (string.IsNullOrWhiteSpace(iptext) || iptext.Trim().Split('.').Length != 4)
				return false;
			return IPAddress.TryParse(iptext.Trim(), out address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
		}

		/// <summary>
		/// The bytes written as hex text, two digits a byte ("0A1BFF"); spaces and '-' between bytes
		/// are allowed. An odd digit count or a non-hex character throws FormatException.
		/// </summary>
		public static byte[] ToHexBytes(string hexstring)
		{
			return Convert.FromHexString(Regex.Replace(hexstring, @"[\s-]", string.Empty));
		}

		/// <summary>
		/// The list cut into consecutive lists of at most chunkSize items, in order.
		/// </summary>
		public static List<List<T>> SplitIntoChunks<T>(List<T> list, int chunkSize)
		{
			if (chunkSize <= 0)
				throw new ArgumentOutOfRangeException("chunkSize");
			var chunks = new List<List<T>>();
			for (int i = 0; i < list.Count; i += chunkSize)
			{
				chunks.Add(list.GetRange(i, Math.Min(chunkSize, list.Count - i)));
			}
			return chunks;
		}

		/// <summary>
		/// Writes the object as XML; false when it could not be written.
		/// </summary>
		public static bool WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false)
		{
			try
			{
				using (var writer = new StreamWriter(filePath, append))
				{
					new XmlSerializer(typeof(T)).Serialize(writer, objectToWrite);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads an object written by WriteToXmlFile; null (default) when the file can't be read.
		/// </summary>
		public static T ReadFromXmlFile<T>(string filePath)
		{
			try
			{
				using (var reader = new StreamReader(filePath))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
				}
			}
			catch (Exception)
			{
				return default(T);
			}
		}

		/// <summary>
		/// Device type, serial number, kind and mode joined by '_' (empty parts left out), then the
		/// extension if one is given: ("BRTS28", "1234", "report", "xml", "user") gives
		/// "BRTS28_1234_report_user.xml". Characters a file name can't hold become '_'.
		/// </summary>
		public static string GenerateStandardFileName(string deviceType, string serialNumber, string kind, string extension = "", string mode = "")
		{
			string name = string.Join("_", new[] { deviceType, serialNumber, kind, mode }.Where(x => !string.IsNullOrEmpty(x)));
			if (!string.IsNullOrEmpty(extension))
				name += "." + extension;
			return string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
		}

		/// <summary>
		/// TETRA carrier number of a frequency in Hz: the 25 kHz steps of the downlink frequency above
		/// its 100 MHz base (417.5 MHz gives 700). An uplink frequency is first moved up by the duplex
		/// spacing: 10 MHz below 500 MHz, 45 MHz above (the 800 MHz band).
		/// </summary>
		public static string ChannelNumberFromFreq(long frequency, bool isUplink)
		{
			long downlink = isUplink ? frequency + DuplexSpacing(frequency) : frequency;
			return ((long)Math.Round((downlink % 100000000) / 25000.0)).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Channel numbers are shown only for codes whose uplink and downlink lie the duplex spacing
		/// that ChannelNumberFromFreq uses apart; an unknown code gives false.
		/// </summary>
		public static bool IsChannelNumbersSupported(string countrycode)
		{
			Dictionary<string, double> bands = ProcessCountryCode(countrycode);
			long up = (long)Math.Round(bands["FREQUP1MIN"] * 1000000);
			long down = (long)Math.Round(bands["FREQDOWN1MIN"] * 1000000);
			return up > 0 && down - up == DuplexSpacing(up);
		}

		private static long DuplexSpacing(long uplinkfrequency)
		{
			return uplinkfrequency < 500000000 ? 10000000 : 45000000;
		}

		/// <summary>
		/// Saves a PNG of the window's content in the current directory as prefix_time.png and
		/// returns its full path. Must run on the UI thread.
		/// </summary>
		public static void CreateScreenShot(Window window, out string fileName, string prefix = "")
		{
			var content = (FrameworkElement)window.Content;
			var bitmap = new RenderTargetBitmap((int)Math.Ceiling(content.ActualWidth), (int)Math.Ceiling(content.ActualHeight), 96, 96, PixelFormats.Pbgra32);
			bitmap.Render(content);
			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			fileName = ScreenShotFileName(prefix);
			using (var stream = File.Create(fileName))
			{
				encoder.Save(stream);
			}
		}

		public static void CreateScreenShot(Window window, string prefix)
		{
			string fileName;
			CreateScreenShot(window, out fileName, prefix);
		}

		/// <summary>
		/// As CreateScreenShot, but copies the window's area from the screen, so that hosted Windows
		/// Forms controls (charts), which WPF rendering leaves blank, are in the picture too.
		/// </summary>
		public static void CreateScreenShotWinforms(Window window, string prefix)
		{
			Point topLeft = window.PointToScreen(new Point(0, 0));
			Point bottomRight = window.PointToScreen(new Point(window.ActualWidth, window.ActualHeight));
			using (var bitmap = new System.Drawing.Bitmap((int)(bottomRight.X - topLeft.X), (int)(bottomRight.Y - topLeft.Y)))
			{
				using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					graphics.CopyFromScreen((int)topLeft.X, (int)topLeft.Y, 0, 0, bitmap.Size);
				}
				bitmap.Save(ScreenShotFileName(prefix), System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		private static string ScreenShotFileName(string prefix)
		{
			string name = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture) + ".png";
			return Path.Combine(Directory.GetCurrentDirectory(), string.IsNullOrEmpty(prefix) ? name : prefix + "_" + name);
		}

		/// <summary>
		/// Writes the Word document directory/docName.docx with the given title (if any) and then the
		/// PNG pictures, one after the other, each scaled to the page width.
		/// </summary>
		public static void CreateDocument(string directory, string docName, List<string> pictureFiles, string title = null)
		{
			const long pageWidthEmu = 6 * 914400L;
			using (var document = WordprocessingDocument.Create(Path.Combine(directory, docName + ".docx"), WordprocessingDocumentType.Document))
			{
				MainDocumentPart main = document.AddMainDocumentPart();
				var body = new Body();
				main.Document = new Document(body);
				if (!string.IsNullOrEmpty(title))
					body.AppendChild(new Paragraph(new Run(new Text(title))));
				uint id = 1;
				foreach (string file in pictureFiles)
				{
					ImagePart imagePart = main.AddImagePart(ImagePartType.Png);
					BitmapFrame frame;
					using (var stream = File.OpenRead(file))
					{
						imagePart.FeedData(stream);
						stream.Position = 0;
						frame = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
					}
					long cx = pageWidthEmu;
					long cy = (long)(pageWidthEmu * (double)frame.PixelHeight / frame.PixelWidth);
					string name = Path.GetFileName(file);
					var picture = new PIC.Picture(
						new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties() { Id = id, Name = name }, new PIC.NonVisualPictureDrawingProperties()),
						new PIC.BlipFill(new A.Blip() { Embed = main.GetIdOfPart(imagePart) }, new A.Stretch(new A.FillRectangle())),
						new PIC.ShapeProperties(new A.Transform2D(new A.Offset() { X = 0, Y = 0 }, new A.Extents() { Cx = cx, Cy = cy }),
							new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
					var inline = new DW.Inline(
						new DW.Extent() { Cx = cx, Cy = cy },
						new DW.DocProperties() { Id = id, Name = name },
						new A.Graphic(new A.GraphicData(picture) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }));
					body.AppendChild(new Paragraph(new Run(new DocumentFormat.OpenXml.Wordprocessing.Drawing(inline))));
					id++;
				}
			}
		}

		/// <summary>
		/// Opens the PDF manual of the device type: the first file in the Manuals folder beside the
		/// program whose name contains the type. (false, message) when there is none.
		/// </summary>
		public static Tuple<bool, string> ViewManual(string deviceType)
		{
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Manuals");
			string manual = string.IsNullOrEmpty(deviceType) || !Directory.Exists(folder) ? null :
				Directory.GetFiles(folder, "*.pdf").FirstOrDefault(x => Path.GetFileName(x).IndexOf(deviceType, StringComparison.OrdinalIgnoreCase) >= 0);
			if (manual == null)
				return Tuple.Create(false, string.Format("No manual found for {0}.", deviceType));
			Process.Start(new ProcessStartInfo(manual) { UseShellExecute = true });
			return Tuple.Create(true, manual);
		}

		/// <summary>
		/// A small window showing the message, without buttons: the caller shows and closes it.
		/// </summary>
		public static Window CreateInfoMessageBox(string message)
		{
			return new Window()
			{
				Content = new Label() { Content = message, Margin = new Thickness(20), FontSize = 16 },
				SizeToContent = SizeToContent.WidthAndHeight,
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
				WindowStyle = WindowStyle.ToolWindow,
				Topmost = true
			};
		}
	}
}
