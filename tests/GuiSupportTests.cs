using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using ALSAZO.Acoustic.Air;
using ALSAZO.Base.GUI.Busy;
using ALSAZO.SignalProc;
using EASE.Base.GLL;
using EASE.GUI;
using Xunit;

public class GuiSupportTests
{
	private static T Find<T>(Control cParent, string sName) where T : Control
	{
		return (T)cParent.Controls.Find(sName, true)[0];
	}

	[Fact]
	public void DataFormatterReadsBackWhatItPrintsInAnyCulture()
	{
		CultureInfo cOrg = Thread.CurrentThread.CurrentCulture;
		try
		{
			foreach (string sCulture in new string[] { "", "de-DE" })
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo(sCulture);
				CDataFormatter cFmt = new CDataFormatter(2);

				Assert.Equal(1234.57, cFmt.ParseDouble(cFmt.PrintDouble(1234.5678)), 9);
				Assert.Equal(-42, cFmt.ParseInt32(cFmt.PrintInt32(-42)));
				// editors clamp what they read, so text that is no number must not throw
				Assert.Equal(0.0, cFmt.ParseDouble("abc"));
			}
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = cOrg;
		}
	}

	private static bool RunCalcParameters(string sButton, ref double dRes, ref double dDist, ref AirProperties cAir, ref bool bAirLoss, ref InputSignalDescriptor cSignal)
	{
		GLLCalcParametersForm cForm = new GLLCalcParametersForm();
		cForm.Shown += delegate
		{
			Find<ComboBox>(cForm, "cmbResolution").SelectedItem = 5.0;
			Find<TextBox>(cForm, "txtDistance").Text = new CDataFormatter(1).PrintDouble(20.0);
			Find<TextBox>(cForm, "txtHumidity").Text = "500";
			Find<CheckBox>(cForm, "chkAirLoss").Checked = false;
			Find<ComboBox>(cForm, "cmbSignal").SelectedItem = InputSignalDescriptor.InputSignalType.AES2Bandlimited;
			Find<TextBox>(cForm, "txtFrom").Text = "100";
			Find<Button>(cForm, sButton).PerformClick();
		};
		return cForm.ShowForm(ref dRes, ref dDist, ref cAir, ref bAirLoss, ref cSignal);
	}

	[Fact]
	public void CalcParametersWritesTheEditsBackOnOkOnly()
	{
		double dRes = 10, dDist = 100;
		bool bAirLoss = true;
		AirProperties cAir = new AirProperties(new AirLossISO9613(), CLogSpectrum.GetStandardDefinition(CLogSpectrum.ELogResolution._24PPO));
		cAir.Temperature = 20;
		cAir.Humidity = 50;
		cAir.Pressure = 101.3;
		InputSignalDescriptor cSignal = new InputSignalDescriptor(InputSignalDescriptor.InputSignalType.AES2Broadband);
		InputSignalDescriptor cOrgSignal = cSignal;

		Assert.False(RunCalcParameters("bCancel", ref dRes, ref dDist, ref cAir, ref bAirLoss, ref cSignal));
		Assert.Equal(10.0, dRes);
		Assert.Equal(100.0, dDist);
		Assert.Equal(50.0, cAir.Humidity);
		Assert.True(bAirLoss);
		Assert.Same(cOrgSignal, cSignal);

		Assert.True(RunCalcParameters("bOK", ref dRes, ref dDist, ref cAir, ref bAirLoss, ref cSignal));
		Assert.Equal(5.0, dRes);
		Assert.Equal(20.0, dDist);
		Assert.Equal(100.0, cAir.Humidity);
		Assert.Equal(20.0, cAir.Temperature, 9);
		Assert.Equal(101.3, cAir.Pressure, 9);
		Assert.False(bAirLoss);
		Assert.Equal(InputSignalDescriptor.InputSignalType.AES2Bandlimited, cSignal.SignalType);
		Assert.Equal(100.0, cSignal.AES2FromFrequency);
		Assert.Equal(InputSignalDescriptor.InputSignalType.AES2Broadband, cOrgSignal.SignalType);
	}

	[Fact]
	public void InfoFormShowsVersionAndCompanyInTheirRows()
	{
		GenSystem cSystem = ModelGllPersistenceTests.BuildLineArray();
		cSystem.Company = "Acme";
		cSystem.Version = 2.5;
		GLLInfoForm cForm = new GLLInfoForm();
		string sVersionRow = null, sCompanyRow = null;
		cForm.Shown += delegate
		{
			sVersionRow = Find<Label>(cForm, "label_VersionValue").Text;
			sCompanyRow = Find<Label>(cForm, "label_CompanyValue").Text;
			cForm.Close();
		};
		cForm.ShowForm(cSystem);

		Assert.Equal(cSystem.Version.ToString(GLLText.Get(20470)), sVersionRow);
		Assert.Equal("Acme", sCompanyRow);
	}

	[Fact]
	public void BusyFormEndsAsFailedWhenAborted()
	{
		BusyForm cDone = new BusyForm();
		Assert.Equal(Busy.ProcessResult.Success, cDone.RunFunction(delegate(IBusy cBusy, object o) { return cBusy.BusyUpdate(1.0) ? Busy.ProcessResult.Success : Busy.ProcessResult.Failed; }, null));

		BusyForm cAborted = new BusyForm();
		cAborted.Shown += delegate { Find<Button>(cAborted, "bAbort").PerformClick(); };
		// the function ignores the abort and reports success; the dialog still ends as Failed, and
		// only once the function has returned
		bool bReturned = false;
		Assert.Equal(Busy.ProcessResult.Failed, cAborted.RunFunction(delegate(IBusy cBusy, object o)
		{
			while (cBusy.BusyUpdate(0.5))
				Thread.Sleep(10);
			Thread.Sleep(200);
			bReturned = true;
			return Busy.ProcessResult.Success;
		}, null));
		Assert.True(bReturned);
	}
}
