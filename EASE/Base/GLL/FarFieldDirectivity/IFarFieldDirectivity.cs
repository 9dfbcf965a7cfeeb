namespace EASE.Base.GLL.FarFieldDirectivity
{
    using ALSAZO.Base.Interfaces;
    using ALSAZO.SignalProc;
    using ALSAZO.SignalProc.Base;

    /// <summary>
    /// An analytic far-field directivity model of a source; a null response means omnidirectional.
    /// </summary>
    public interface IFarFieldDirectivity : IObjectLSC
    {
        TransferFunctionLsPs GetResponseAt(double dMerRad, double dParRad, LogSpectrumDefinition cLogSpectrumDefTarget);
    }
}
