// Stand-in for the LANNOLOR Solutions host's map visualizer ("MapDataView"): a map drawing the points of its feature
// layers, where a left click selects the feature under the mouse (or clears the selection), with its legend.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.GISManager.Interfaces.Enumerations;

namespace LANNOLOR.Solutions.GISManager.Interfaces.Enumerations
{
	public enum MapMode
	{
		Select, Zoom
	}

	public enum BackgroundMapType
	{
		None, OpenStreet
	}

	public enum StyleType
	{
		Simple
	}

	public enum PointType
	{
		Circle, Bitmap
	}
}

namespace LANNOLOR.Solutions.Generic.Tools
{
	public interface IMapDataView
	{
		IMap MapControl { get; }
		Control Control { get; }
	}

	public interface IMap
	{
		DockStyle Dock { get; set; }
		Color BackColor { get; set; }
		event MouseEventHandler MouseUp;
		IShell Shell { get; set; }
		MapMode MapMode { get; set; }
		bool CanUseBackgroundMap { get; }
		BackgroundMapType BackgroundMapType { get; set; }
		SelectedFeatureList SelectedFeatures { get; }
		IList<IFeatureLayer> Layers { get; }
		T CreateNewLayer<T>(IFeatureClass featureClass) where T : class;
		void ZoomToLayer(IFeatureLayer layer);
	}

	public interface IFeatureLayer
	{
		IFeatureClass FeatureClass { get; }
		StyleType StyleType { get; set; }
		object LayerStyle { get; }
		bool IsVisible { get; set; }
	}

	public interface IPointLayerStyle
	{
		PointType SymbolType { get; set; }
		Bitmap SymbolBitmap { get; set; }
	}

	/// <summary>The selected features; StopAdding is raised once a feature is added, StopRemoving once features are removed.</summary>
	public class SelectedFeatureList : Collection<IFeature>
	{
		public event EventHandler StopAdding;
		public event EventHandler StopRemoving;

		protected override void InsertItem(int index, IFeature item)
		{
			base.InsertItem(index, item);
			if (StopAdding != null)
				StopAdding(this, EventArgs.Empty);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			if (StopRemoving != null)
				StopRemoving(this, EventArgs.Empty);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			if (StopRemoving != null)
				StopRemoving(this, EventArgs.Empty);
		}
	}

	/// <summary>A point feature class shown on the map; it holds its own point style.</summary>
	public class FeatureLayer : IFeatureLayer, IPointLayerStyle
	{
		public FeatureLayer(IFeatureClass featureClass)
		{
			FeatureClass = featureClass;
			IsVisible = true;
		}

		public IFeatureClass FeatureClass { get; private set; }
		public StyleType StyleType { get; set; }
		public object LayerStyle { get { return this; } }
		public bool IsVisible { get; set; }
		public PointType SymbolType { get; set; }
		public Bitmap SymbolBitmap { get; set; }
	}

	/// <summary>The map: draws the features of its visible layers within the zoomed extent; a left click selects one.</summary>
	public class Map : Control, IMap
	{
		private const int _margin = 24;
		private const int _hitRadius = 10;
		private readonly ObservableCollection<IFeatureLayer> _layers = new ObservableCollection<IFeatureLayer>();
		private readonly Label _legend = new Label { Name = "legendControl", Dock = DockStyle.Right, Width = 150, BackColor = Color.WhiteSmoke };
		private static readonly Pen _selectionPen = new Pen(Color.Red, 2);
		private RectangleF _extent = new RectangleF(0, 0, 1, 1);

		public Map()
		{
			DoubleBuffered = true;
			ResizeRedraw = true;
			SelectedFeatures = new SelectedFeatureList();
			SelectedFeatures.StopAdding += (s, e) => Invalidate();
			SelectedFeatures.StopRemoving += (s, e) => Invalidate();
			_layers.CollectionChanged += (s, e) =>
			{
				_legend.Text = string.Join(Environment.NewLine, _layers.Select(l => l.FeatureClass.Name));
				Invalidate();
			};
			Controls.Add(_legend);
		}

		#region IMap

		public IShell Shell { get; set; }
		public MapMode MapMode { get; set; }
		public bool CanUseBackgroundMap { get { return false; } }
		public BackgroundMapType BackgroundMapType { get; set; }
		public SelectedFeatureList SelectedFeatures { get; private set; }

		public IList<IFeatureLayer> Layers
		{
			get { return _layers; }
		}

		public T CreateNewLayer<T>(IFeatureClass featureClass) where T : class
		{
			return new FeatureLayer(featureClass) as T;
		}

		public void ZoomToLayer(IFeatureLayer layer)
		{
			IList<IFeature> features = layer.FeatureClass.GetAll();
			if (features.Count == 0)
				return;
			float minX = (float)features.Min(f => f.X), minY = (float)features.Min(f => f.Y);
			_extent = new RectangleF(minX, minY, Math.Max((float)features.Max(f => f.X) - minX, 1e-6f), Math.Max((float)features.Max(f => f.Y) - minY, 1e-6f));
			Invalidate();
		}

		#endregion

		/// <summary>Where the feature is drawn, in client coordinates (north up, the extent centred left of the legend).</summary>
		public Point FeatureLocation(IFeature feature)
		{
			int width = Width - (_legend.Parent == this ? _legend.Width : 0);
			float scale = Math.Min((width - 2 * _margin) / _extent.Width, (Height - 2 * _margin) / _extent.Height);
			float x = width / 2f + (float)(feature.X - _extent.X - _extent.Width / 2) * scale;
			float y = Height / 2f - (float)(feature.Y - _extent.Y - _extent.Height / 2) * scale;
			return new Point((int)Math.Round(x), (int)Math.Round(y));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (FeatureLayer layer in _layers.Where(l => l.IsVisible))
				foreach (IFeature feature in layer.FeatureClass.GetAll())
				{
					Point p = FeatureLocation(feature);
					e.Graphics.FillEllipse(Brushes.SteelBlue, p.X - 5, p.Y - 5, 10, 10);
					if (layer.SymbolType == PointType.Bitmap && layer.SymbolBitmap != null)
						e.Graphics.DrawImage(layer.SymbolBitmap, p.X - layer.SymbolBitmap.Width / 2, p.Y - layer.SymbolBitmap.Height / 2);
					if (SelectedFeatures.Contains(feature))
						e.Graphics.DrawEllipse(_selectionPen, p.X - 9, p.Y - 9, 18, 18);
				}
		}

		/// <summary>A left click selects the nearest feature within reach, or clears the selection; then MouseUp is raised.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				IFeature hit = _layers.Where(l => l.IsVisible).SelectMany(l => l.FeatureClass.GetAll())
					.Select(f => new { Feature = f, Point = FeatureLocation(f) })
					.Select(h => new { h.Feature, Distance = Math.Sqrt(Math.Pow(h.Point.X - e.X, 2) + Math.Pow(h.Point.Y - e.Y, 2)) })
					.Where(h => h.Distance <= _hitRadius).OrderBy(h => h.Distance).Select(h => h.Feature).FirstOrDefault();
				if (SelectedFeatures.Count > 0)
					SelectedFeatures.Clear();
				if (hit != null)
					SelectedFeatures.Add(hit);
			}
			base.OnMouseUp(e);
		}
	}

	/// <summary>The map visualizer: a tool strip container whose content panel holds the map (the legend inside the map).</summary>
	public class MapDataView : UserControl, IMapDataView
	{
		private readonly Map _map = new Map { Dock = DockStyle.Fill };

		public MapDataView()
		{
			ToolStripContainer container = new ToolStripContainer { Dock = DockStyle.Fill };
			container.ContentPanel.Controls.Add(_map);
			Controls.Add(container);
		}

		public IMap MapControl
		{
			get { return _map; }
		}

		public Control Control
		{
			get { return this; }
		}
	}
}
