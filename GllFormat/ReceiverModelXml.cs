/*
 * Writes and reads a small XML model file holding a label, a company and one receiver model's
 * balloon settings: spectrum, files folder, file format, symmetry and the two angular spacings.
 * SaveModel writes a fixed element layout, turning enums into text through the converters below.
 * ReadModel walks the file with a forward-only reader kept in a field, sends each known element
 * name to a reader helper, and fills new settings objects from the two factories. Each helper
 * starts on an element's start tag and uses ReadElementText to take its text and move past its
 * end, so the helpers share the reader's position and run in document order. A helper failure
 * stops the read, and its message becomes the return value of ReadModel.
 */
using System;
using System.Xml;

namespace GllFormat
{
    public class ReceiverModelXml
    {
        /// <summary>
        /// The factories supply fresh settings objects, so each ReadModel call returns new
        /// instances.
        /// </summary>
        private readonly IProjectSettingsFactory projectSettingsFactory;
        private readonly IBalloonSettingsFactory balloonSettingsFactory;
        /// <summary>
        /// Shared cursor for ReadModel and every Read helper; it is replaced on each call, so one
        /// instance serves one read at a time.
        /// </summary>
        private XmlTextReader reader;
        /// <summary>
        /// Filled as elements are read and handed out only once the whole document has been read.
        /// </summary>
        private IProjectSettings projectSettings;
        /// <summary>
        /// These names are used both for writing and for matching on reading; renaming one changes
        /// the file layout, and files that carry the old name are then passed over.
        /// </summary>
        private const string ReceiverModelElement = "ReceiverModel";
        private const string LabelElement = "Label";
        private const string CompanyElement = "Company";
        private const string OnAxisSpectrumElement = "OnAxisSpectrum";
        private const string BalloonFilesFolderElement = "BalloonFilesFolder";
        private const string BalloonFileFormatElement = "BalloonFileFormat";
        private const string BalloonSymmetryElement = "BalloonSymmetry";
        private const string ParallelsSpacingElement = "AngularSpacingOfParallels";
        private const string MeridiansSpacingElement = "AngularSpacingOfMeridians";

        /// <summary>
        /// Writes the member name as text, which TryParseSymmetry reads back unchanged; a value not
        /// listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static string SymmetryToString(s3.AcousticMath.BalloonSymmetry symmetry)
        {
            switch (symmetry)
            {
                case s3.AcousticMath.BalloonSymmetry.None:
                    return "None";
                case s3.AcousticMath.BalloonSymmetry.Axial:
                    return "Axial";
                case s3.AcousticMath.BalloonSymmetry.Quarter:
                    return "Quarter";
                case s3.AcousticMath.BalloonSymmetry.Horizontal:
                    return "Horizontal";
                case s3.AcousticMath.BalloonSymmetry.Vertical:
                    return "Vertical";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Matches exactly and case-sensitively, so none or a padded value fails; on failure the
        /// output is None and the caller reports Unknown symmetry!.
        /// </summary>
        private static bool TryParseSymmetry(string text, out s3.AcousticMath.BalloonSymmetry symmetry)
        {
            switch (text)
            {
                case "None":
                    symmetry = s3.AcousticMath.BalloonSymmetry.None;
                    return true;
                case "Axial":
                    symmetry = s3.AcousticMath.BalloonSymmetry.Axial;
                    return true;
                case "Quarter":
                    symmetry = s3.AcousticMath.BalloonSymmetry.Quarter;
                    return true;
                case "Horizontal":
                    symmetry = s3.AcousticMath.BalloonSymmetry.Horizontal;
                    return true;
                case "Vertical":
                    symmetry = s3.AcousticMath.BalloonSymmetry.Vertical;
                    return true;
                default:
                    symmetry = s3.AcousticMath.BalloonSymmetry.None;
                    return false;
            }
        }

        /// <summary>
        /// For each listed format the text equals the member name, and TryParseFileFormat is its
        /// inverse; unlisted values throw.
        /// </summary>
        private static string FileFormatToString(s3.ResponseSettings.PlaybackOptions format)
        {
            switch (format)
            {
                case s3.ResponseSettings.PlaybackOptions.EaseraEtm:
                    return "EaseraEtm";
                case s3.ResponseSettings.PlaybackOptions.EaseraEfr:
                    return "EaseraEfr";
                case s3.ResponseSettings.PlaybackOptions.EaseraEmd:
                    return "EaseraEmd";
                case s3.ResponseSettings.PlaybackOptions.EaseraEtx:
                    return "EaseraEtx";
                case s3.ResponseSettings.PlaybackOptions.MsWave:
                    return "MsWave";
                case s3.ResponseSettings.PlaybackOptions.MlssaTim:
                    return "MlssaTim";
                case s3.ResponseSettings.PlaybackOptions.MlssaFrq:
                    return "MlssaFrq";
                case s3.ResponseSettings.PlaybackOptions.LmsTxt:
                    return "LmsTxt";
                case s3.ResponseSettings.PlaybackOptions.MonkeyForestDat:
                    return "MonkeyForestDat";
                case s3.ResponseSettings.PlaybackOptions.MonkeyForestSpk:
                    return "MonkeyForestSpk";
                case s3.ResponseSettings.PlaybackOptions.ClioTimeText:
                    return "ClioTimeText";
                case s3.ResponseSettings.PlaybackOptions.ClioFreqText:
                    return "ClioFreqText";
                case s3.ResponseSettings.PlaybackOptions.EviPrn:
                    return "EviPrn";
                case s3.ResponseSettings.PlaybackOptions.TefTim:
                    return "TefTim";
                case s3.ResponseSettings.PlaybackOptions.TefWav:
                    return "TefWav";
                case s3.ResponseSettings.PlaybackOptions.TefMls:
                    return "TefMls";
                case s3.ResponseSettings.PlaybackOptions.TefTds:
                    return "TefTds";
                case s3.ResponseSettings.PlaybackOptions.AkgFim:
                    return "AkgFim";
                case s3.ResponseSettings.PlaybackOptions.TefImp:
                    return "TefImp";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; on failure the output falls back to the first listed format
        /// and false is returned.
        /// </summary>
        private static bool TryParseFileFormat(string text, out s3.ResponseSettings.PlaybackOptions format)
        {
            switch (text)
            {
                case "EaseraEtm":
                    format = s3.ResponseSettings.PlaybackOptions.EaseraEtm;
                    return true;
                case "EaseraEfr":
                    format = s3.ResponseSettings.PlaybackOptions.EaseraEfr;
                    return true;
                case "EaseraEmd":
                    format = s3.ResponseSettings.PlaybackOptions.EaseraEmd;
                    return true;
                case "EaseraEtx":
                    format = s3.ResponseSettings.PlaybackOptions.EaseraEtx;
                    return true;
                case "MsWave":
                    format = s3.ResponseSettings.PlaybackOptions.MsWave;
                    return true;
                case "MlssaTim":
                    format = s3.ResponseSettings.PlaybackOptions.MlssaTim;
                    return true;
                case "MlssaFrq":
                    format = s3.ResponseSettings.PlaybackOptions.MlssaFrq;
                    return true;
                case "LmsTxt":
                    format = s3.ResponseSettings.PlaybackOptions.LmsTxt;
                    return true;
                case "MonkeyForestDat":
                    format = s3.ResponseSettings.PlaybackOptions.MonkeyForestDat;
                    return true;
                case "MonkeyForestSpk":
                    format = s3.ResponseSettings.PlaybackOptions.MonkeyForestSpk;
                    return true;
                case "ClioTimeText":
                    format = s3.ResponseSettings.PlaybackOptions.ClioTimeText;
                    return true;
                case "ClioFreqText":
                    format = s3.ResponseSettings.PlaybackOptions.ClioFreqText;
                    return true;
                case "EviPrn":
                    format = s3.ResponseSettings.PlaybackOptions.EviPrn;
                    return true;
                case "TefTim":
                    format = s3.ResponseSettings.PlaybackOptions.TefTim;
                    return true;
                case "TefWav":
                    format = s3.ResponseSettings.PlaybackOptions.TefWav;
                    return true;
                case "TefMls":
                    format = s3.ResponseSettings.PlaybackOptions.TefMls;
                    return true;
                case "TefTds":
                    format = s3.ResponseSettings.PlaybackOptions.TefTds;
                    return true;
                case "AkgFim":
                    format = s3.ResponseSettings.PlaybackOptions.AkgFim;
                    return true;
                case "TefImp":
                    format = s3.ResponseSettings.PlaybackOptions.TefImp;
                    return true;
                default:
                    format = s3.ResponseSettings.PlaybackOptions.EaseraEtm;
                    return false;
            }
        }

        public ReceiverModelXml(IProjectSettingsFactory projectSettingsFactory, IBalloonSettingsFactory balloonSettingsFactory)
        {
            this.projectSettingsFactory = projectSettingsFactory;
            this.balloonSettingsFactory = balloonSettingsFactory;
        }

        /// <summary>
        /// Writes Label and Company under Root, then the ReceiverModel element with its six
        /// children; the readers match elements by name, so their order in the file does not change
        /// the result.
        /// </summary>
        public void SaveModel(IProjectSettings settings, string path)
        {
            // With a null encoding, XmlTextWriter writes UTF-8.
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(path, null);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteComment("XGML Text-formatted Generic Microphone Model File");
            writer.WriteStartElement("Root");
            writer.WriteStartElement(LabelElement, "");
            writer.WriteString(settings.Label);
            writer.WriteEndElement();
            writer.WriteStartElement(CompanyElement, "");
            writer.WriteString(settings.Company);
            writer.WriteEndElement();
            writer.WriteStartElement(ReceiverModelElement, "");
            // DisplayLabel is always the fixed text Receiver1, whatever the model's own label; no
            // Company attribute is written, so reading this file back gives the model an empty
            // company.
            writer.WriteAttributeString("DisplayLabel", "Receiver1");
            writer.WriteStartElement(OnAxisSpectrumElement, "");
            writer.WriteString(settings.ReceiverModel.OnAxisSpectrum);
            writer.WriteEndElement();
            writer.WriteStartElement(BalloonFilesFolderElement, "");
            writer.WriteString(settings.ReceiverModel.BalloonFilesFolder);
            writer.WriteEndElement();
            writer.WriteStartElement(BalloonFileFormatElement, "");
            writer.WriteString(FileFormatToString(settings.ReceiverModel.BalloonFileFormat));
            writer.WriteEndElement();
            writer.WriteStartElement(BalloonSymmetryElement, "");
            writer.WriteString(SymmetryToString(settings.ReceiverModel.BalloonSymmetry));
            writer.WriteEndElement();
            writer.WriteStartElement(ParallelsSpacingElement, "");
            // Format 0 writes a whole number, so 5.0 becomes 5; the readers accept only 1 and 5.
            writer.WriteString(settings.ReceiverModel.ParallelSpacing.ToString("0"));
            writer.WriteEndElement();
            writer.WriteStartElement(MeridiansSpacingElement, "");
            writer.WriteString(settings.ReceiverModel.MeridianSpacing.ToString("0"));
            writer.WriteEndElement();
            // Closes ReceiverModel, then Root.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        /// <summary>
        /// Returns an empty string on success with settings filled; on a helper failure it returns
        /// that message and settings stays null. Elements with unknown names, Root among them, are
        /// passed over, and a later Label or Company element overwrites an earlier one.
        /// </summary>
        public string ReadModel(string path, out IProjectSettings settings)
        {
            settings = null;
            projectSettings = projectSettingsFactory.CreateProjectSettings();
            reader = new XmlTextReader(path);
            // With no resolver, external resources such as DTDs and external entities are not
            // fetched.
            reader.XmlResolver = null;
            // The reader is closed on every path when this method returns.
            try
            {
                // Malformed XML makes Read throw XmlException, which is not caught here and passes
                // to the caller.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string error;
                        string label;
                        string company;
                        IBalloonSettings receiverModel;
                        switch (reader.Name)
                        {
                            case LabelElement:
                                if (!ReadLabel(out label, out error))
                                {
                                    return error;
                                }
                                projectSettings.Label = label;
                                break;
                            case CompanyElement:
                                if (!ReadCompany(out company, out error))
                                {
                                    return error;
                                }
                                projectSettings.Company = company;
                                break;
                            case ReceiverModelElement:
                                if (!ReadReceiverModel(out receiverModel, out error))
                                {
                                    return error;
                                }
                                projectSettings.ReceiverModel = receiverModel;
                                break;
                        }
                    }
                }
                // Settings are handed out only after the last node has been read.
                settings = projectSettings;
                return "";
            }
            finally
            {
                reader.Close();
            }
        }

        private bool ReadLabel(out string label, out string error)
        {
            error = "";
            if (!ReadElementText(out label))
            {
                error = "Could not read label!";
                return false;
            }
            return true;
        }

        private bool ReadCompany(out string company, out string error)
        {
            error = "";
            if (!ReadElementText(out company))
            {
                error = "Could not read company!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the receiver model's children by name into a fresh IBalloonSettings; children
        /// missing from the file leave whatever values the factory set.
        /// </summary>
        private bool ReadReceiverModel(out IBalloonSettings model, out string error)
        {
            model = balloonSettingsFactory.CreateBalloonSettings();
            error = "";
            string elementName = reader.Name;
            // Attributes are taken now, while the reader still sits on the start tag, since after
            // Read moves on they belong to another node.
            string displayLabel = reader.GetAttribute("DisplayLabel");
            string company = reader.GetAttribute(CompanyElement);
            int depth = reader.Depth - 1;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == elementName && reader.Depth == depth)
                {
                    break;
                }
                // Elements with a name not in the switch are passed over, as are text and
                // whitespace nodes.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string spectrum;
                    string folder;
                    s3.ResponseSettings.PlaybackOptions format;
                    s3.AcousticMath.BalloonSymmetry symmetry;
                    double parallelSpacing;
                    double meridianSpacing;
                    switch (reader.Name)
                    {
                        case OnAxisSpectrumElement:
                            if (!ReadOnAxisSpectrum(out spectrum, out error))
                            {
                                return false;
                            }
                            model.OnAxisSpectrum = spectrum;
                            break;
                        case BalloonFilesFolderElement:
                            if (!ReadBalloonFilesFolder(out folder, out error))
                            {
                                return false;
                            }
                            model.BalloonFilesFolder = folder;
                            break;
                        case BalloonFileFormatElement:
                            if (!ReadBalloonFileFormat(out format, out error))
                            {
                                return false;
                            }
                            model.BalloonFileFormat = format;
                            break;
                        case BalloonSymmetryElement:
                            if (!ReadBalloonSymmetry(out symmetry, out error))
                            {
                                return false;
                            }
                            model.BalloonSymmetry = symmetry;
                            break;
                        case ParallelsSpacingElement:
                            if (!ReadParallelSpacing(out parallelSpacing, out error))
                            {
                                return false;
                            }
                            model.ParallelSpacing = parallelSpacing;
                            break;
                        case MeridiansSpacingElement:
                            if (!ReadMeridianSpacing(out meridianSpacing, out error))
                            {
                                return false;
                            }
                            model.MeridianSpacing = meridianSpacing;
                            break;
                    }
                }
            }
            // Missing attributes come back as null and are stored as empty strings.
            model.DisplayLabel = (displayLabel ?? "");
            model.Company = (company ?? "");
            return true;
        }

        private bool ReadOnAxisSpectrum(out string spectrum, out string error)
        {
            spectrum = "";
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            spectrum = text;
            return true;
        }

        /// <summary>
        /// The folder text is kept exactly as written, with no check and no separator added or
        /// removed.
        /// </summary>
        private bool ReadBalloonFilesFolder(out string folder, out string error)
        {
            folder = "";
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            folder = text;
            return true;
        }

        private bool ReadBalloonFileFormat(out s3.ResponseSettings.PlaybackOptions format, out string error)
        {
            format = s3.ResponseSettings.PlaybackOptions.EaseraEtm;
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            if (!TryParseFileFormat(text, out format))
            {
                error = "Unknown file format!";
                return false;
            }
            return true;
        }

        private bool ReadBalloonSymmetry(out s3.AcousticMath.BalloonSymmetry symmetry, out string error)
        {
            symmetry = s3.AcousticMath.BalloonSymmetry.None;
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            if (!TryParseSymmetry(text, out symmetry))
            {
                error = "Unknown symmetry!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses with the current culture's number format, then allows only 1 or 5: 2.5 parses but
        /// fails with Unknown angle value!, and text that is no number fails with Unknown angle
        /// format!.
        /// </summary>
        private bool ReadParallelSpacing(out double spacing, out string error)
        {
            spacing = 5.0;
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            if (!double.TryParse(text, out spacing))
            {
                error = "Unknown angle format!";
                return false;
            }
            // Exact comparison after parsing, so 5.00 parses to 5 and passes.
            if (spacing != 5.0 && spacing != 1.0)
            {
                error = "Unknown angle value!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same rules as ReadParallelSpacing: only 1 or 5 after parsing.
        /// </summary>
        private bool ReadMeridianSpacing(out double spacing, out string error)
        {
            spacing = 5.0;
            error = "";
            string text;
            if (!ReadElementText(out text))
            {
                return false;
            }
            if (!double.TryParse(text, out spacing))
            {
                error = "Unknown angle format!";
                return false;
            }
            if (spacing != 5.0 && spacing != 1.0)
            {
                error = "Unknown angle value!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the value of the first child node and skips to the element's end tag. For an empty
        /// element such as &lt;Label/&gt;, the text is an empty string.
        /// </summary>
        private bool ReadElementText(out string text)
        {
            // The name is taken before reading on, because Name changes with the reader's
            // position.
            string elementName = reader.Name;
            // The depth is taken on the element itself, which is also the depth of its end tag.
            int depth = reader.Depth;
            text = "";
            if (reader.IsEmptyElement)
            {
                return true;
            }
            // Moves to the first child, which for an element holding only the text abc is that
            // text node.
            reader.Read();
            // An element with separate start and end tags and nothing in between ends here with an
            // empty string.
            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
            {
                return true;
            }
            // Only the first child's value is kept: for text a, a comment, then text b, the result
            // is a, and if the first child is an element its empty value is taken.
            text = reader.Value;
            // Leaves the reader on this element's end tag, so the caller's next Read continues
            // after it.
            SkipToEndElement(depth, elementName);
            return true;
        }

        /// <summary>
        /// Stops at the first end tag with this name at this depth, so a same-named element nested
        /// deeper does not end the skip; if none is found, it reads to the end of the document.
        /// </summary>
        private void SkipToEndElement(int depth, string elementName)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == elementName && reader.Depth == depth)
                {
                    break;
                }
            }
        }
    }
}
