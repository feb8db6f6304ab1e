// Common part of the program's missing chart views of step 6: written from this project's callers, in the manner of DVAnalysisQQSList.
namespace CYNOVIO.Views
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using WELVAVEX.Configuration;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.Reports;

	// A chart (or the impact net) beside a panel with its options and the report and picture buttons; below it
	// the period's interpretation of what the chart shows. An option change redraws the chart and stores the
	// options in the project.
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class DVAnalysisChartView : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary>
		/// The default Draw and GetPicture cast this control to BaseChart, so a view built on
		/// another control, such as the impact net, needs its own versions of both.
		/// </summary>
		protected readonly Control m_oChart;
		/// <summary>
		/// The panel is 180 pixels wide on the left, and the chart starts at x 186, 6 pixels to the
		/// right of it.
		/// </summary>
		private readonly CYNOVIO_ScrollPanel m_oPanelOptions = new CYNOVIO_ScrollPanel { Name = "m_oPanelOptions", Dock = DockStyle.Left, Width = 180 };
		private readonly CYNOVIO_Memo_WF m_oMemoEditInterpretation = new CYNOVIO_Memo_WF { Name = "m_oMemoEditInterpretation" };
		/// <summary>
		/// There is one refresh per choice or check. ShowData runs them after ReadOptions, so they
		/// show what the project holds.
		/// </summary>
		private readonly List<System.Action> m_aShowOptions = new List<System.Action>();
		private readonly TabIDType m_eType;
		private ReportTemplate m_oReport;
		/// <summary>
		/// This flag is set while ShowData fills the controls, so the change events those fills
		/// raise are ignored by OnOptionChanged.
		/// </summary>
		private bool m_bInitializing;
		/// <summary>
		/// This is the next free y position in the options panel, and AddOption moves it down.
		/// </summary>
		private int m_iY = 8;

		protected DVAnalysisChartView(TabIDType eType, Project oProject, IfcDetailViewHost oHost, Control oChart)
		{
			m_eType = eType;
			Host = oHost;
			WorkingProject = oProject;
			m_oChart = oChart;
			SuspendLayout();
			Size = new Size(800, 600);
			oChart.Name = "m_oChart";
			// In the 800 by 600 view the chart ends at x 794, keeping a 6-pixel margin. The label
			// sits at 434 and the memo runs from 452 to 594.
			oChart.SetBounds(186, 6, 608, 420);
			oChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			CYNOVIO_Label oLabel = new CYNOVIO_Label { Text = cs20.S20351, Location = new Point(186, 434), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
			m_oMemoEditInterpretation.SetBounds(186, 452, 608, 142);
			m_oMemoEditInterpretation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { oChart, oLabel, m_oMemoEditInterpretation, m_oPanelOptions });
			// Options are stacked in the order they are added: the heading, the Report button, the
			// Picture button, and then whatever the derived constructor adds after this one.
			AddOption(null, new CYNOVIO_Label { Text = ViewHelper.Get("Options") });
			AddButton("m_oButtonReport", ViewHelper.Get("Report"), OnButtonReportClick);
			// The expert setting is read only here, so changing it later does not add or remove
			// the button of a view that already exists.
			if (Config.ExpertMode.EnableGraphicsExport)
				AddButton("m_oButtonPicture", ViewHelper.Get("Picture"), OnButtonPictureClick);
			ResumeLayout(false);
		}

		public Project WorkingProject { get; set; }

		public IfcDetailViewHost Host { get; set; }

		public TabIDType ID
		{
			get { return m_eType; }
		}

		#region for the views

		// Title of the report and the picture file.
		protected abstract string Title { get; }

		// Name of the interpretation property of InterpretationOwner, e.g. "InterpretationQQSPortfolio".
		protected abstract string InterpretationName { get; }

		protected virtual object InterpretationOwner
		{
			// Without a project there is no owner, and the memo then reads and writes nothing.
			get { return WorkingProject == null ? null : WorkingProject.CurrentPeriod; }
		}

		protected virtual void ReadOptions(Project oProject)
		{
		}

		protected virtual void WriteOptions(Project oProject)
		{
		}

		/// <summary>
		/// With no host, an error text from CreateChart is dropped.
		/// </summary>
		protected virtual void Draw()
		{
			BaseChart oChart = (BaseChart)m_oChart;
			oChart.WorkingProject = WorkingProject;
			string sErr = "";
			if (!oChart.CreateChart(ref sErr) && Host != null)
				Host.ShowStatusMessage(sErr);
		}

		protected virtual object[] ReportValues()
		{
			// By default the chart control is the only value passed to the report.
			return new object[] { m_oChart };
		}

		protected virtual Bitmap GetPicture()
		{
			return ((BaseChart)m_oChart).Chart.GetChartBitmap();
		}

		/// <summary>
		/// For example, with m_iY at 40, a caption and a 21-pixel control, the caption goes at 40,
		/// the control at 56, and m_iY ends at 83.
		/// </summary>
		protected void AddOption(string sCaption, Control oControl)
		{
			if (sCaption != null)
			{
				m_oPanelOptions.Controls.Add(new CYNOVIO_Label { Text = sCaption, Location = new Point(8, m_iY) });
				m_iY += 16;
			}
			oControl.SetBounds(8, m_iY, 164, oControl.Height);
			m_oPanelOptions.Controls.Add(oControl);
			m_iY += oControl.Height + 6;
		}

		protected void AddButton(string sName, string sText, EventHandler fnClick)
		{
			// AddOption gives the button the panel's width of 164 pixels.
			CYNOVIO_Button oButton = new CYNOVIO_Button { Name = sName, Text = sText, Height = 26 };
			oButton.Click += fnClick;
			AddOption(null, oButton);
		}

		// A list to choose from, captioned by the text of sKey; the list is read again on each ShowData.
		protected void AddChoice<T>(string sKey, Func<IEnumerable<T>> fnValues, Func<T> fnGet, Action<T> fnSet, Func<bool> fnEnabled = null)
		{
			ComboBox oBox = new ComboBox { Name = sKey, DropDownStyle = ComboBoxStyle.DropDownList };
			AddOption(ViewHelper.Get(sKey), oBox);
			m_aShowOptions.Add(() =>
			{
				// The list is rebuilt on every refresh, so values that came or went since the last
				// ShowData appear or vanish.
				oBox.Items.Clear();
				oBox.Items.AddRange(fnValues().Select(o => (object)new Choice(o)).ToArray());
				// The current value is found with Equals. When no entry matches, FindIndex gives
				// -1, which leaves the box with no selection.
				oBox.SelectedIndex = oBox.Items.Cast<Choice>().ToList().FindIndex(c => Equals(c.Value, fnGet()));
				// Without fnEnabled the box is always enabled. Otherwise the condition is checked
				// again on every ShowData.
				oBox.Enabled = fnEnabled == null || fnEnabled();
			});
			oBox.SelectedIndexChanged += (s, e) =>
			{
				// Clearing the items also raises this event with no selected item, and the type
				// test skips that case.
				if (oBox.SelectedItem is Choice c)
					OnOptionChanged(() => fnSet((T)c.Value));
			};
		}

		protected void AddCheck(string sText, Func<bool> fnGet, Action<bool> fnSet)
		{
			CheckBox oBox = new CheckBox { Text = sText, Height = 20 };
			AddOption(null, oBox);
			// Setting Checked here raises CheckedChanged, which is ignored because ShowData has
			// set m_bInitializing.
			m_aShowOptions.Add(() => oBox.Checked = fnGet());
			oBox.CheckedChanged += (s, e) => OnOptionChanged(() => fnSet(oBox.Checked));
		}

		// The label mode and the factor types shown.
		protected void AddChartOptions(BaseChart oChart, bool bLabels = true)
		{
			if (bLabels)
				AddChoice("ChartLabelMode", () => new[] { ChartLabelMode.Short, ChartLabelMode.Full, ChartLabelMode.ShortWithValue, ChartLabelMode.FullWithValue, ChartLabelMode.None },
						() => oChart.ChartLabelMode, v => oChart.ChartLabelMode = v);
			// There is one check box per factor type, each switching that type's filter on the
			// chart.
			AddCheck(cs50.S50001, () => oChart.FilterFactorTypeGP, b => oChart.FilterFactorTypeGP = b);
			AddCheck(cs50.S50002, () => oChart.FilterFactorTypeGE, b => oChart.FilterFactorTypeGE = b);
			AddCheck(cs50.S50003, () => oChart.FilterFactorTypeHK, b => oChart.FilterFactorTypeHK = b);
			AddCheck(cs50.S50004, () => oChart.FilterFactorTypeSK, b => oChart.FilterFactorTypeSK = b);
			AddCheck(cs50.S50005, () => oChart.FilterFactorTypeBK, b => oChart.FilterFactorTypeBK = b);
		}

		/// <summary>
		/// These shared value lists are for derived views to pass to AddChoice.
		/// </summary>
		protected static readonly AxisRange[] s_aAxisRanges = { AxisRange.Complete, AxisRange.Automatic };
		protected static readonly QQSDimension[] s_aDimensions = { QQSDimension.Quality, QQSDimension.Quantity, QQSDimension.Systematics };
		protected static readonly FactorType[] s_aFactorTypes = { FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK };

		#endregion

		#region IfcDetailView

		public int ShowData()
		{
			try
			{
				// The flag must be set before ReadOptions and the refreshes, or each control
				// filled would start OnOptionChanged again.
				m_bInitializing = true;
				m_oMemoEditInterpretation.AcceptsTab = Config.Applic.AcceptTabsInMemo;
				m_oMemoEditInterpretation.Font = Config.Applic.DefaultFontMemos;
				if (WorkingProject != null)
				{
					ReadOptions(WorkingProject);
					foreach (System.Action fnShow in m_aShowOptions)
						fnShow();
				}
				// The memo is loaded even without a project; with no owner it gets an empty text.
				LoadInterpretation();
				// The flag is cleared before Draw, and finally clears it again if anything throws
				// first.
				m_bInitializing = false;
				if (WorkingProject != null)
				{
					Draw();
					// The options are written back after drawing, so the project keeps the values
					// as the controls hold them.
					WriteOptions(WorkingProject);
				}
			}
			catch (Exception oException)
			{
				// Errors are only logged. ShowData returns 0 in every case.
				Log.LogException(oException);
			}
			finally
			{
				m_bInitializing = false;
			}
			return 0;
		}

		// Stores the memo text in the period; leaving the view is never refused.
		public bool CanProceed()
		{
			SaveInterpretation();
			return true;
		}

		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			return WorkingStatusType.FINISHED;
		}

		public bool RollbackPossible()
		{
			return true;
		}

		public void Rollback()
		{
			ShowData();
		}

		#endregion

		#region private

		/// <summary>
		/// The change is ignored while ShowData fills the controls; otherwise the memo would be
		/// saved before the period's own text is loaded.
		/// </summary>
		private void OnOptionChanged(System.Action fnApply)
		{
			if (m_bInitializing)
				return;
			// The text belongs to what was shown before the change (e.g. the bar chart's factor type).
			SaveInterpretation();
			// Then the change is applied, the options are stored, and ShowData reads everything
			// again and loads the text that belongs to the new state.
			fnApply();
			if (WorkingProject != null)
				WriteOptions(WorkingProject);
			ShowData();
		}

		private System.Reflection.PropertyInfo InterpretationProperty(out object roOwner)
		{
			roOwner = InterpretationOwner;
			// The property is found by name on the owner's runtime type. It is null when there is
			// no owner or no property of that name, and then saving and loading do nothing.
			return roOwner == null ? null : roOwner.GetType().GetProperty(InterpretationName);
		}

		private void SaveInterpretation()
		{
			System.Reflection.PropertyInfo oProperty = InterpretationProperty(out object oOwner);
			if (oProperty != null)
				oProperty.SetValue(oOwner, m_oMemoEditInterpretation.FText, null);
		}

		private void LoadInterpretation()
		{
			System.Reflection.PropertyInfo oProperty = InterpretationProperty(out object oOwner);
			// LoadInterpretation casts the value to FString. A missing property or a null value
			// gives an empty FString, so the memo never holds null.
			m_oMemoEditInterpretation.FText = (oProperty == null ? null : (FString)oProperty.GetValue(oOwner, null)) ?? new FString();
		}

		private void OnButtonReportClick(object sender, EventArgs e)
		{
			SaveInterpretation();
			// The report type depends on the control: a VisualNetControl gets the impact net
			// report, and every other control gets the chart report.
			ViewHelper.ShowReport(ref m_oReport, WorkingProject, Host, Title, m_oChart is VisualNet.VisualNetControl ? eReportType.ImpactNetReport : eReportType.ChartReport, ReportValues());
			// The report may change the chart (the profile report goes through all dimensions).
			ShowData();
		}

		private void OnButtonPictureClick(object sender, EventArgs e)
		{
			// The dialog offers every picture type but GIF, with PNG chosen at first.
			ImageExportDialogResult oResult = ImageExportHelper.ShowImageExportDialog(ViewHelper.Get("PictureExport"), Title, ImageFileType.ALLBUTGIF, ImageFileType.PNG, this);
			if (oResult.DlgResult != DialogResult.OK)
				return;
			try
			{
				// The bitmap is disposed once it is saved. A failure while saving is logged and
				// reported to the user.
				using (Bitmap oPicture = GetPicture())
					oPicture.Save(oResult.FileName, ImageExportHelper.ToIF(oResult.Format));
				MBH.Information(cs20.S20276);
			}
			catch (Exception oException)
			{
				Log.LogException(oException);
				MBH.Error(cs20.S20344);
			}
		}

		// A list entry: periods by their short name, factors by ID and name, enum values by their text.
		private sealed class Choice
		{
			/// <summary>
			/// The value is kept as it is, and AddChoice casts it back to T when the user chooses
			/// it.
			/// </summary>
			public readonly object Value;

			public Choice(object oValue)
			{
				Value = oValue;
			}

			public override string ToString()
			{
				if (Value is Period oPeriod)
					return oPeriod.ShortName;
				if (Value is Factor oFactor)
					return oFactor.LogicalID + ": " + oFactor.Name;
				// Enum values are looked up as type name, dot and value, such as
				// "ChartLabelMode.Short", and fall back to ToString when Find gives null. A null
				// value shows the "None" text.
				return Value == null ? ViewHelper.Get("None") : ViewHelper.Find(Value.GetType().Name + "." + Value) ?? Value.ToString();
			}
		}

		#endregion
	}
}
