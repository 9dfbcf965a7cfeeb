/*
 * Loads the response file behind every label a Receiver produces into a new antenna array, tying
 * each element to the parallel-0 response of its own meridian. ImportResponses first imports all
 * parallel-0 files as reference elements. It then walks the labels again, importing and placing
 * each one while reporting progress. GetResult afterwards hands back the array and the last error.
 */
using System.Collections.Generic;

namespace GllFormat
{
    public class ReceiverImporter
    {
        private readonly Receiver receiver;

        private readonly string folder;

        private readonly double importParameter;

        private IAntennaArray antennaArray;

        private string errorMessage = "";

        public ReceiverImporter(Receiver receiver, string folder, double importParameter)
        {
            this.receiver = receiver;
            this.folder = folder;
            this.importParameter = importParameter;
        }

        /// <summary>
        /// Before any import the array is null; after a failure it is the partly filled array, with
        /// the message.
        /// </summary>
        public void GetResult(out IAntennaArray result, out string error)
        {
            result = antennaArray;
            error = errorMessage;
        }

        public ReadResult ImportResponses(IProgressSink progress, object state)
        {
            errorMessage = "";
            s3.ArrayElement element;
            string[] labels = receiver.GetLabels(out short[] parallels, out short[] meridians);
            // A new array is built on every call from the receiver's grid, so an earlier result is
            // replaced.
            antennaArray = new AntennaArray(receiver.Grid, s3.FilterPresets.GetPreset(s3.FilterPresets.AxisPreset.Default));
            List<s3.ArrayElement> poleElements = new List<s3.ArrayElement>();
            int[] poleIndices = new int[receiver.Grid.GetMeridianCount()];
            for (int i = 0; i < labels.Length; i++)
            {
                if (parallels[i] == 0)
                {
                    // The path is the folder string followed directly by the label, with no
                    // separator added.
                    if (!TryImportFile(folder + labels[i], receiver.FileFormat, importParameter, out element, out errorMessage))
                    {
                        progress.ErrorMessage = errorMessage;
                        return ReadResult.Failed;
                    }
                    poleElements.Add(element);
                    // Meridians without a parallel-0 entry keep index 0 here and so use the first
                    // pole element.
                    poleIndices[(int)meridians[i]] = poleElements.Count - 1;
                }
            }
            for (int j = 0; j < labels.Length; j++)
            {
                // Progress runs from 1/(n+1) up to n/(n+1); a false return stops the import.
                if (!progress.ReportProgress((double)(j + 1) / (double)(labels.Length + 1)))
                {
                    return ReadResult.Failed;
                }
                // Parallel-0 entries of meridians other than 0 only serve as references and fill
                // no array slot.
                if (meridians[j] != 0 && parallels[j] == 0)
                {
                    continue;
                }
                if (!TryImportFile(folder + labels[j], receiver.FileFormat, importParameter, out element, out errorMessage))
                {
                    progress.ErrorMessage = errorMessage;
                    return ReadResult.Failed;
                }
                ((s3.IElementOutput)element).SetReference(poleElements[poleIndices[(int)meridians[j]]]);
                ((AntennaArray)antennaArray).SetElement(j, element);
            }
            return ReadResult.Success;
        }

        public static bool TryImportFile(string path, s3.ResponseSettings.PlaybackOptions format, double importParameter, out s3.ArrayElement element, out string error)
        {
            error = "";
            // Only a Failed status counts as failure; the bool output is discarded.
            if (s3.ResponseSettings.ImportFile(path, format, 50000.0, importParameter, s3.ResponseSettings.ImportMode.Standard, out bool _, out element, out s3.ArchiveError archiveError) == s3.ArchiveStatus.Failed)
            {
                error = "Could not import IR/FR file: " + path + "\n\n" + archiveError.Message;
                return false;
            }
            return true;
        }
    }
}
