/*
 * Loads a full balloon measurement from files inside a busy dialog and normalizes each response
 * against the parallel-0 recording at the same meridian index. ImportBalloonData stores its
 * arguments in fields that the busy callback RunProcessImportBalloon reads. The callback leaves
 * its result and error text in fields, which ImportBalloonData then copies to its out parameters,
 * so these fields carry all the state between the two methods.
 */
using System.Collections.Generic;
using EASE.Base.GLL;
using AudioFile = S3.AudioFile;
using ALSAZO.Base;
using ALSAZO.Base.GUI.Busy;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.GUI.BalloonImport {
    public class BalloonImporter {
        public BalloonImporter() {
        }

        private BalloonImportDescriptor mcImportDescr;
        private string msPath = "";
        private double mdTimeOfFlight;
        private BalloonData mcBalData;
        private string msErrMsg = "";

        public Busy.ProcessResult ImportBalloonData(BalloonImportDescriptor cImportDescr, string sPath, double dTimeOfFlightIns, out BalloonData cBalData, out string sErrorText) {
            mcImportDescr = cImportDescr;
            msPath = sPath;
            mdTimeOfFlight = dTimeOfFlightIns;
            cBalData = null;
            // The error text set here is overwritten by msErrMsg just below.
            Busy.ProcessResult eProResult = BusyForm.RunWithBusy(new Busy.BusyFunctionDelegate(RunProcessImportBalloon), out sErrorText);
            cBalData = mcBalData;
            sErrorText = msErrMsg;
            return eProResult;
        }

        private Busy.ProcessResult RunProcessImportBalloon(IBusy cBusy, object cResult) {
            short[] iAnglePar, iAngleMer;
            string[] sFileList = mcImportDescr.GenerateFileList(out iAnglePar, out iAngleMer);
            // Created before any file is read, so after a failed read it is returned holding only
            // the responses stored so far.
            mcBalData = new BalloonData(mcImportDescr.BalloonResolution, CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution.OneThird));
            string[] sFiles = sFileList;
            // first read all anechoic recordings
            List<TransferFunctionLsPs> lcAnecTf = new List<TransferFunctionLsPs>();
            // Maps a meridian index to the position of its parallel-0 recording in lcAnecTf. If
            // parallel 0 lists the same meridian index twice, the later recording wins.
            int[] laAnecIndices = new int[mcImportDescr.BalloonResolution.GetMerPoints()];
            for (int i = 0; i < sFiles.Length; i++)
                if (iAnglePar[i] == 0) {
                    TransferFunctionLsPs cRecTmp;
                    ProcessResultInfo cInfoTmp;
                    bool bIsNormCompl;
                    // sPath is prefixed directly to each name, so it needs its own trailing
                    // separator to name a directory.
                    if (AudioFile.ReadSpectrumLP(msPath + sFiles[i], mcImportDescr.FileFormat, 50000.0, mdTimeOfFlight, S3.AudioFile.UnitGroup.Pa, out bIsNormCompl, out cRecTmp, out cInfoTmp) == ProcessResult.Failure) {
                        msErrMsg = cInfoTmp.ErrorText;
                        cBusy.ErrorStringAbort = "Error at Loading file " + msPath + sFiles[i] + " : " + msErrMsg;
                        return Busy.ProcessResult.Failed;
                    }
                    lcAnecTf.Add(cRecTmp);
                    laAnecIndices[iAngleMer[i]] = lcAnecTf.Count - 1;
                }
            for (int i = 0; i < sFiles.Length; i++) {
                // Progress runs from 1/(n+1) to n/(n+1), and a false return from BusyUpdate ends
                // the import as failed.
                if (!cBusy.BusyUpdate((double)(i + 1) / (double)(sFiles.Length + 1))) {
                    return Busy.ProcessResult.Failed;
                }
                // Parallel-0 entries other than meridian 0 serve only as references and get no
                // response slot. Meridian 0 at parallel 0 is read again and divided by its own
                // reference recording.
                if (iAngleMer[i] != 0 && iAnglePar[i] == 0)
                    continue;
                TransferFunctionLsPs cRecTmp;
                ProcessResultInfo cInfoTmp;
                bool bIsNormCompl;
                if (AudioFile.ReadSpectrumLP(msPath + sFiles[i], mcImportDescr.FileFormat, 50000.0, mdTimeOfFlight, S3.AudioFile.UnitGroup.Pa, out bIsNormCompl, out cRecTmp, out cInfoTmp) == ProcessResult.Failure) {
                    msErrMsg = cInfoTmp.ErrorText;
                    cBusy.ErrorStringAbort = "Error at Loading file " + msPath + sFiles[i] + " : " + msErrMsg;
                    return Busy.ProcessResult.Failed;
                }
                // Divides by the parallel-0 recording with the same meridian index, and stores the
                // response under its list position i.
                cRecTmp.DivideBy(lcAnecTf[laAnecIndices[iAngleMer[i]]]);
                mcBalData.SetResponse(i, cRecTmp);
            }

            return Busy.ProcessResult.Success;
        }
    }
}
