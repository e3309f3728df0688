// The host's part: load the workspace folder (arg 0), register and start the modules, show the shell and run the
// Rating Curve tool on a stream gauge feature class (arg 1) and its attribute (arg 2).
using System;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.SpreadsheetManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool;

namespace LANNOLOR.Solutions.GaugeManager.Example
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application app = new Application(new WorkspaceConnection(args[0]));
			app.Modules.Add(new GISModule());
			app.Modules.Add(new TimeSeriesModule());
			app.Modules.Add(new SpreadsheetModule());
			app.Modules.Add(new Business.Module());
			foreach (IModule module in app.Modules)
				module.StartUp(app);

			Shell shell = new Shell(app);
			RatingCurveTool tool = new RatingCurveTool { StreamGauge = args[1], Attribute = args[2], TimeseriesRootPath = "/Rating curves" };
			tool.Run(shell);
			System.Windows.Forms.Application.Run(shell);
		}
	}
}
