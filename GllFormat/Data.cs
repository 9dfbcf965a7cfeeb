/*
 * Holds plain data and the factories that make it. Each factory's one method returns a new, empty
 * instance of its matching class. The classes only store what their properties are given, with no
 * checks. ProjectLoader fills these objects from settings and ProjectSerializer fills them from a
 * byte buffer. A Project links to its SpeakerModel, which holds the balloon and on-axis data that
 * BalloonSampler reads through IProject.
 */
using s3;

namespace GllFormat
{
	public class ModelFactory : IModelFactory
	{
		public ISpeakerModel CreateModel()
		{
			return new SpeakerModel();
		}

		public ModelFactory()
		{
		}
	}

	/// <summary>
	/// Speaker data: Balloon holds the per-direction responses and OnAxisResponse the response that
	/// BalloonSampler adds them to. Both stay null until ProjectLoader or ProjectSerializer assigns
	/// them.
	/// </summary>
	public class SpeakerModel : ISpeakerModel
	{
		private string name;

		private string description;

		private ArrayElement onAxisResponse;

		private IAntennaArray balloon;

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public ArrayElement OnAxisResponse
		{
			get
			{
				return this.onAxisResponse;
			}
			set
			{
				this.onAxisResponse = value;
			}
		}

		public IAntennaArray Balloon
		{
			get
			{
				return this.balloon;
			}
			set
			{
				this.balloon = value;
			}
		}

		public SpeakerModel()
		{
		}
	}

	public class BalloonSettingsFactory : IBalloonSettingsFactory
	{
		public IBalloonSettings CreateSettings()
		{
			return new BalloonSettings();
		}

		public BalloonSettingsFactory()
		{
		}
	}

	/// <summary>
	/// Input for ProjectLoader. Both paths must be non-empty and name an existing file and folder,
	/// or loading stops before any project is built. Symmetry and PlaybackOptions go to the
	/// receiver grid and file reader, and Amplitude and Offset are passed on as the grid's
	/// horizontal and vertical resolution.
	/// </summary>
	public class BalloonSettings : IBalloonSettings
	{
		private string name;

		private string description;

		private string onAxisFilePath;

		private string balloonFolderPath;

		private ResponseSettings.PlaybackOptions playbackOptions;

		private AcousticMath.BalloonSymmetry symmetry;

		private double amplitude;

		private double offset;

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public string OnAxisFilePath
		{
			get
			{
				return this.onAxisFilePath;
			}
			set
			{
				this.onAxisFilePath = value;
			}
		}

		public string BalloonFolderPath
		{
			get
			{
				return this.balloonFolderPath;
			}
			set
			{
				this.balloonFolderPath = value;
			}
		}

		public ResponseSettings.PlaybackOptions PlaybackOptions
		{
			get
			{
				return this.playbackOptions;
			}
			set
			{
				this.playbackOptions = value;
			}
		}

		public AcousticMath.BalloonSymmetry Symmetry
		{
			get
			{
				return this.symmetry;
			}
			set
			{
				this.symmetry = value;
			}
		}

		public double Amplitude
		{
			get
			{
				return this.amplitude;
			}
			set
			{
				this.amplitude = value;
			}
		}

		public double Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public BalloonSettings()
		{
		}
	}

	public class ProjectSettingsFactory : IProjectSettingsFactory
	{
		public IProjectSettings CreateProjectSettings()
		{
			return new ProjectSettings();
		}

		public ProjectSettingsFactory()
		{
		}
	}

	/// <summary>
	/// Settings for a whole project. Title and Notes are copied onto the new Project, and
	/// BalloonSettings must be set before ProjectLoader.LoadProject runs, since it is read there
	/// with no null check.
	/// </summary>
	public class ProjectSettings : IProjectSettings
	{
		private string title;

		private string notes;

		private IBalloonSettings balloonSettings;

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				this.notes = value;
			}
		}

		public IBalloonSettings BalloonSettings
		{
			get
			{
				return this.balloonSettings;
			}
			set
			{
				this.balloonSettings = value;
			}
		}

		public ProjectSettings()
		{
		}
	}

	public class ProjectFactory : IProjectFactory
	{
		public IProject CreateProject()
		{
			return new Project();
		}

		public ProjectFactory()
		{
		}
	}

	/// <summary>
	/// The loaded or deserialized project. Speaker stays null until ProjectLoader or
	/// ProjectSerializer assigns a model made by the model factory.
	/// </summary>
	public class Project : IProject
	{
		private string title;

		private string notes;

		private ISpeakerModel speaker;

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string Notes
		{
			get
			{
				return this.notes;
			}
			set
			{
				this.notes = value;
			}
		}

		public ISpeakerModel Speaker
		{
			get
			{
				return this.speaker;
			}
			set
			{
				this.speaker = value;
			}
		}

		public Project()
		{
		}
	}
}
