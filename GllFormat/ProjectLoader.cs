/*
 * Turns IProjectSettings into an IProject. LoadProject checks both input paths, creates the
 * project through the injected factory and copies title and notes. It then builds the speaker by
 * importing the balloon folder and the on-axis file. The settings, the project in progress and the
 * error text live in fields, so overlapping calls on one instance share that state. Failures come
 * back as the returned string.
 */
using System.IO;
using s3;

namespace GllFormat
{
	public class ProjectLoader
	{
		private readonly IProjectFactory projectFactory;

		private readonly IModelFactory modelFactory;

		private IProject project;

		private IProjectSettings settings;

		private string errorMessage;

		public ProjectLoader(IProjectFactory projectFactory, IModelFactory modelFactory)
		{
			this.projectFactory = projectFactory;
			this.modelFactory = modelFactory;
		}

		/// <summary>
		/// Returns "" and sets project only when every step succeeds. On any failure project stays
		/// null and the message left by the failing step is returned.
		/// </summary>
		public string LoadProject(IProjectSettings settings, out IProject project)
		{
			this.settings = settings;
			project = null;
			if (!this.ValidatePaths())
			{
				return this.errorMessage;
			}
			this.project = this.projectFactory.CreateProject();
			this.CopyHeader();
			if (!this.LoadSpeaker())
			{
				return this.errorMessage;
			}
			project = this.project;
			return "";
		}

		private bool ValidatePaths()
		{
			this.errorMessage = "";
			// A null path also fails here, since it is not equal to "" and File.Exists returns
			// false for null.
			if (this.settings.BalloonSettings.OnAxisFilePath != "")
			{
				if (!File.Exists(this.settings.BalloonSettings.OnAxisFilePath))
				{
					this.errorMessage = "On-axis file does not exist!";
					return false;
				}
			}
			else
			{
				this.errorMessage = "On-axis file does not exist!";
				return false;
			}
			if (this.settings.BalloonSettings.BalloonFolderPath != "")
			{
				if (!Directory.Exists(this.settings.BalloonSettings.BalloonFolderPath))
				{
					this.errorMessage = "Balloon folder does not exist!";
					return false;
				}
			}
			else
			{
				this.errorMessage = "Balloon folder does not exist!";
				return false;
			}
			return true;
		}

		private void CopyHeader()
		{
			this.project.Title = this.settings.Title;
			this.project.Notes = this.settings.Notes;
		}

		private bool LoadSpeaker()
		{
			this.project.Speaker = this.modelFactory.CreateModel();
			this.project.Speaker.Name = this.settings.BalloonSettings.Name;
			this.project.Speaker.Description = this.settings.BalloonSettings.Description;
			// Amplitude and Offset are handed to the receiver as its horizontal and vertical grid
			// resolution.
			Receiver receiver = CreateReceiver(this.settings.BalloonSettings.PlaybackOptions, this.settings.BalloonSettings.Symmetry, this.settings.BalloonSettings.Amplitude, this.settings.BalloonSettings.Offset);
			ReceiverImporter importer = new ReceiverImporter(receiver, this.settings.BalloonSettings.BalloonFolderPath, 0d);
			ReadResult result = importer.ImportResponses(new AlwaysValidConstraint(), "");
			IAntennaArray balloon;
			// GetResult runs before the failure check so that its message is already in
			// errorMessage and can be prefixed below.
			importer.GetResult(out balloon, out this.errorMessage);
			if (result == ReadResult.Failed)
			{
				this.errorMessage = "Balloon files could not be read:\n" + this.errorMessage;
				return false;
			}
			this.project.Speaker.Balloon = balloon;
			if (this.settings.BalloonSettings.OnAxisFilePath == "")
			{
				return true;
			}
			ArrayElement onAxisResponse;
			string message;
			// The on-axis file is read with the same playback options as the balloon files, and
			// any import message replaces errorMessage.
			if (!ReceiverImporter.TryImportFile(this.settings.BalloonSettings.OnAxisFilePath, this.settings.BalloonSettings.PlaybackOptions, 0d, out onAxisResponse, out message))
			{
				this.errorMessage = message;
				return false;
			}
			this.project.Speaker.OnAxisResponse = onAxisResponse;
			return true;
		}

		private static Receiver CreateReceiver(ResponseSettings.PlaybackOptions playbackOptions, AcousticMath.BalloonSymmetry symmetry, double amplitude, double offset)
		{
			Receiver receiver = new Receiver();
			receiver.FileFormat = playbackOptions;
			receiver.Grid.Symmetry = symmetry;
			receiver.Grid.HorizontalResolution = amplitude;
			receiver.Grid.VerticalResolution = offset;
			// The receiver always starts in the first quadrant, unmirrored and enabled, whatever
			// the settings say.
			receiver.StartQuadrant = Receiver.Quadrant.First;
			receiver.Grid.IsMirrored = false;
			receiver.IsEnabled = true;
			return receiver;
		}
	}
}
