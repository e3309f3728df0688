// Stand-in for the LANNOLOR host's GIS manager module: on StartUp it loads the workspace folder's
// featureclasses/<Name>.csv files (header X,Y,<attributes>) as in-memory point feature classes.
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GISManager.Interfaces
{
	public interface IGISModule : IModule
	{
		FeatureClassList FeatureClassList { get; }
	}

	public class GISModule : IGISModule
	{
		#region Fields

		private readonly FeatureClassList _featureClassList = new FeatureClassList();

		#endregion

		#region IModule members

		public IList<IEntityProvider> EntityProviders { get { return new List<IEntityProvider>(); } }
		public event EventHandler<ModuleEventArgs> ModuleShutDown;
		public event EventHandler<ModuleEventArgs> ModuleStarted;
		public string Description { get { return "Feature classes of the workspace"; } }
		public bool Enabled { get { return true; } }
		public bool IsSystemModule { get { return true; } }
		public string Name { get { return "GIS Manager"; } }

		public void StartUp(IApplication app)
		{
			string folder = Path.Combine(app.WorkspaceConnection.Folder, "featureclasses");
			if (Directory.Exists(folder))
			{
				var files = Directory.GetFiles(folder, "*.csv");
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
					_featureClassList.Load(Path.GetFileNameWithoutExtension(file), File.ReadAllLines(file));
			}
			ModuleStarted?.Invoke(this, new ModuleEventArgs(this));
		}

		public void ShutDown()
		{
			ModuleShutDown?.Invoke(this, new ModuleEventArgs(this));
		}

		#endregion

		public FeatureClassList FeatureClassList { get { return _featureClassList; } }
	}
}
