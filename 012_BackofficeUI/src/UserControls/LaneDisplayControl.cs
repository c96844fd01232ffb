/*
 * Draws the lanes as numbered, outlined rectangles on a canvas, laid out left to right in pairs
 * with an extra gap after each pair, and centred when the canvas is wide enough. Setting Lanes
 * redraws everything and moves the change handlers from the old collection and its lanes to the
 * new ones. After that, any collection change, or a Status change on a subscribed lane, triggers a
 * full redraw. Each rectangle's fill is bound to its lane's Status through StatusToColorConverter.
 * Clicking a rectangle shows a dialog naming that lane.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Backoffice.UI.Common;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.UserControls
{
	/// <summary>
	/// Interaction logic for LaneDisplayControl.xaml.
	/// </summary>
	public partial class LaneDisplayControl : UserControl
	{
		private readonly IMessageDialogManager _messageDialogManager;

		public LaneDisplayControl()
		{
			InitializeComponent();

			_messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
		}

		public static readonly DependencyProperty LanesProperty = DependencyProperty.Register(nameof(Lanes), typeof(ObservableCollection<LaneModel>), typeof(LaneDisplayControl), new PropertyMetadata(null, OnLanesChanged));

		public ObservableCollection<LaneModel> Lanes
		{
			get { return (ObservableCollection<LaneModel>)GetValue(LanesProperty); }
			set { SetValue(LanesProperty, value); }
		}

		/// <summary>
		/// Rendering before rewiring handlers is fine, because Lanes already returns the new value
		/// when this callback runs.
		/// </summary>
		private static void OnLanesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LaneDisplayControl control)
			{
				control.RenderLanes();

				if (e.OldValue is ObservableCollection<LaneModel> oldCollection)
				{
					oldCollection.CollectionChanged -= control.Lanes_CollectionChanged;

					foreach (LaneModel lane in oldCollection)
					{
						lane.PropertyChanged -= control.Lane_PropertyChanged;
					}
				}

				if (e.NewValue is ObservableCollection<LaneModel> newCollection)
				{
					newCollection.CollectionChanged += control.Lanes_CollectionChanged;

					foreach (LaneModel lane in newCollection)
					{
						lane.PropertyChanged += control.Lane_PropertyChanged;
					}
				}
			}
		}

		private void RenderLanes()
		{
			if (canvas == null || Lanes == null)
			{
				return;
			}

			// Clearing happens before the count check, so an empty collection still erases the old
			// drawing.
			canvas.Children.Clear();

			if (Lanes.Count == 0)
			{
				return;
			}

			double laneWidth = 35;
			double laneHeight = 120;
			double gap = 0;
			int lanesPerColumn = 2;
			double columnGap = 5;
			double x = 0;
			double y = 0;
			int count = 0;

			// Integer division groups lanes in pairs, and the last term accounts for the one-pixel
			// overlap between neighbours. For 4 lanes: 140 + 5*(2-1) - 3 = 142, which equals the
			// right edge of the last lane traced through the loop.
			double totalWidth = (laneWidth * Lanes.Count) + (columnGap * ((Lanes.Count / lanesPerColumn) - 1)) - (Lanes.Count - 1);
			// With a canvas 300 wide and 4 lanes, the offset is floor(158/2) = 79. A negative
			// offset leaves x at 0, so lanes are left-aligned instead of being pushed off the left
			// edge.
			double leftOffset = Math.Floor((canvas.ActualWidth - totalWidth) / 2);
			if (leftOffset > 0)
			{
				x = leftOffset;
			}

			foreach (var lane in Lanes)
			{
				var rect = new Rectangle
				{
					Width = laneWidth,
					Height = laneHeight,
					Stroke = Brushes.Black,
					StrokeThickness = 1,
					Fill = GetBrushForStatus(lane.Status)
				};

				var label = new TextBlock
				{
					Text = lane.Number.ToString(),
					Foreground = Brushes.White,
					FontWeight = FontWeights.Bold,
					HorizontalAlignment = HorizontalAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center
				};

				var panel = new Grid
				{
					Width = laneWidth,
					Height = laneHeight,
					DataContext = lane
				};
				panel.Children.Add(rect);
				panel.Children.Add(label);

				Canvas.SetLeft(panel, x);
				Canvas.SetTop(panel, y);

				// Bind the Fill property to the lane status
				var binding = new Binding("Status")
				{
					Source = lane,
					Converter = new StatusToColorConverter()
				};
				rect.SetBinding(Shape.FillProperty, binding);

				// The foreach variable is fresh for each iteration, so each click handler reports
				// its own lane's number.
				rect.MouseLeftButtonDown += (s, e) => _messageDialogManager.Show($"Lane {lane.Number} clicked.", "", MessageDialogButton.Ok, MessageDialogIcon.None);
				canvas.Children.Add(panel);

				// Each step moves 34 (35 + 0 - 1), so neighbouring borders share one pixel. After
				// every second lane 5 more is added, which places 4 lanes at 0, 34, 73 and 107.
				x += laneWidth + gap - 1;
				count++;
				if (count >= lanesPerColumn)
				{
					x += columnGap;
					count = 0;
				}
			}
		}

		/// <summary>
		/// Any unlisted status, including null, falls through to LightBlue.
		/// </summary>
		private Brush GetBrushForStatus(string status)
		{
			return status switch
			{
				"Active" => Brushes.Green,
				"Idle" => Brushes.Gray,
				"Error" => Brushes.Red,
				_ => Brushes.LightBlue
			};
		}

		private void Lanes_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			RenderLanes();
		}

		private void Lane_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only Status changes cause a redraw; changes to other properties, such as Number,
			// leave the drawing as it is.
			if (e.PropertyName == nameof(LaneModel.Status))
			{
				RenderLanes();
			}
		}
	}

	public class StatusToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that isn't a string becomes null and maps to White, just like an unknown
			// status.
			return (value as string) switch
			{
				"Active" => Brushes.LightGreen,
				"Idle" => Brushes.LightGray,
				"Error" => Brushes.Tomato,
				_ => Brushes.White
			};
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
