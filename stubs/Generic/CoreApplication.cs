// Stand-in for the LANNOLOR Solutions host's application core: the application with its modules, the workspace
// connection (a folder of plain files, entities kept in memory), settings, module events and host exceptions.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;

namespace LANNOLOR.Solutions.Generic
{
	public interface IPlugin
	{
	}

	public interface IDTO
	{
		object Id { get; set; }
		Guid Version { get; }
	}

	public interface IDssSerializable
	{
		bool IsModified { get; set; }
		event EventHandler Modified;
		void Serialize(XmlElement xmlElement);
		void Deserialize(XmlElement xmlElement);
	}

	public interface IModule
	{
		IList<IEntityProvider> EntityProviders { get; }
		event EventHandler<ModuleEventArgs> ModuleShutDown;
		event EventHandler<ModuleEventArgs> ModuleStarted;
		string Description { get; }
		bool Enabled { get; }
		bool IsSystemModule { get; }
		string Name { get; }
		void StartUp(IApplication app);
		void ShutDown();
	}

	public class ModuleEventArgs : EventArgs
	{
		public ModuleEventArgs(IModule module)
		{
			Module = module;
		}

		public IModule Module { get; private set; }
	}

	/// <summary>The modules registered with the application.</summary>
	public class ModuleList : List<IModule>
	{
		public IModule Get(Type type)
		{
			return this.FirstOrDefault(m => type.IsInstanceOfType(m));
		}

		public IModule Get(string name)
		{
			return this.FirstOrDefault(m => m.Name == name);
		}
	}

	public interface IApplication
	{
		ModuleList Modules { get; }
		IWorkspaceConnection WorkspaceConnection { get; }
		object ActiveConnection { get; }
		string GetSchemaVersion(string schemaName);
	}

	public class Application : IApplication
	{
		private readonly IWorkspaceConnection _connection;
		private readonly ModuleList _modules = new ModuleList();

		public Application(IWorkspaceConnection connection)
		{
			_connection = connection;
		}

		public ModuleList Modules { get { return _modules; } }

		public IWorkspaceConnection WorkspaceConnection { get { return _connection; } }

		public object ActiveConnection { get { return _connection; } }

		/// <summary>Version of a schema as the workspace's schemas.txt gives it (lines "name=version"); null when absent.</summary>
		public string GetSchemaVersion(string schemaName)
		{
			string file = Path.Combine(_connection.Folder, "schemas.txt");
			if (!File.Exists(file))
				return null;
			return File.ReadAllLines(file)
				.Select(l => l.Split(new[] { '=' }, 2))
				.Where(p => p.Length == 2 && p[0].Trim().Equals(schemaName, StringComparison.OrdinalIgnoreCase))
				.Select(p => p[1].Trim())
				.FirstOrDefault();
		}
	}

	public interface IWorkspaceConnection
	{
		string Folder { get; }
		IDictionary<object, IEntity> Table(Type entityType);
	}

	/// <summary>A workspace: a folder of plain files; the entities of a run are kept in memory, one table per entity type.</summary>
	public class WorkspaceConnection : IWorkspaceConnection
	{
		private readonly Dictionary<Type, IDictionary<object, IEntity>> _tables = new Dictionary<Type, IDictionary<object, IEntity>>();

		public WorkspaceConnection(string folder)
		{
			Folder = folder;
		}

		public string Folder { get; private set; }

		public IDictionary<object, IEntity> Table(Type entityType)
		{
			IDictionary<object, IEntity> table;
			if (!_tables.TryGetValue(entityType, out table))
				_tables[entityType] = table = new Dictionary<object, IEntity>();
			return table;
		}

		public override string ToString()
		{
			return Folder;
		}
	}

	public class DssDatabaseException : Exception
	{
		public DssDatabaseException(object source, string message)
			: base(message)
		{
		}
	}

	/// <summary>Application settings, read from the host program's appSettings as "section.key".</summary>
	public static class DSSAppSetting
	{
		public static bool GetBoolValue(string section, string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(ConfigurationManager.AppSettings[section + "." + key], out value) ? value : defaultValue;
		}
	}
}
