/*
 * Drives the detail dialogs and two table views against SampleProject's data, then checks what was
 * written back into the project objects. Each test builds a fresh sample and shows the dialog or
 * table non-modally so that its controls exist. It then fills editors, found through Row by their
 * label text, and presses the accept button. Where a button opens a modal window, a WinForms Timer
 * ticks inside that window's message loop and operates it. MainFormTests also uses Row, for the
 * project details dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.IMEX;
using CYNOVIO.Views;
using Xunit;

namespace CYNOVIO.Tests
{
	public class DialogTests
	{
		// the editor beside the label in a details dialog
		internal static T Row<T>(Control oParent, string sLabel) where T : Control
		{
			// Depth-first over the control tree: each child is first checked as a label and then
			// searched itself. The first matching label in tree order wins, and null comes back
			// when no label has the text.
			foreach (Control oChild in oParent.Controls)
			{
				// The editor is taken as the control added right after the label in the same
				// parent, so the dialog must keep that order. A control of another type there
				// makes the cast throw.
				if (oChild is CYNOVIO_Label && oChild.Text == sLabel)
					return (T)oParent.Controls[oParent.Controls.IndexOf(oChild) + 1];
				T oFound = Row<T>(oChild, sLabel);
				if (oFound != null)
					return oFound;
			}
			return null;
		}

		[Fact]
		public void QQSDialogTakesTheQuestionsJustificationsAndTheInterpretation()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			Factor oSK = oPrj.Factors.FindByLogicalID("SK1");
			QQSRecord oQQS = oSK.QQSForPeriod(oPrj.CurrentPeriod);
			// Clearing these two texts makes the SK factors incomplete in the period, as the first
			// assertion shows. The dialog must fill them again for the final assertion to pass.
			oQQS.QuantityQuestion = oQQS.QualityJustification = null;
			string sMessage = null;
			Assert.False(oPrj.FactorsCompleteInPeriod(oPrj.CurrentPeriod, ref sMessage, FactorType.SK));
			// Instance hands out a dialog that is reused across calls, so project and factor are
			// set and ShowData is called before it is shown.
			using (DlgQQSDetails oDlg = DlgQQSDetails.Instance())
			{
				oDlg.WorkingProject = oPrj;
				oDlg.WorkingFactor = oSK;
				oDlg.ShowData();
				oDlg.Show();
				// The sample's systematics justification for its SK factor shows up unchanged.
				Assert.Equal("sy because SK", Row<CYNOVIO_Memo_WF>(oDlg, "S justification").Text);
				Row<CYNOVIO_Memo_WF>(oDlg, "Qn question").Text = "How many?";
				Row<CYNOVIO_Memo_WF>(oDlg, "Ql justification").Text = "Because.";
				Row<CYNOVIO_Memo_WF>(oDlg, "Overall interpretation").Text = "Well rated.";
				// an unused dimension's texts can't be edited
				Row<CYNOVIO_Checkbox>(oDlg, cs20.S20079).Checked = false;
				Assert.False(Row<CYNOVIO_Memo_WF>(oDlg, "S question").Enabled);
				Assert.Equal(System.Drawing.SystemColors.ControlLight, Row<CYNOVIO_Memo_WF>(oDlg, "S question").BackColor);
				// Switching the checkbox back on before accepting keeps the dimension in use, so
				// the saved record does not reflect the detour.
				Row<CYNOVIO_Checkbox>(oDlg, cs20.S20079).Checked = true;
				oDlg.AcceptButton.PerformClick();
				Assert.Equal(DialogResult.OK, oDlg.DialogResult);
			}
			// Only the edited texts change. SystematicsQuestion keeps the sample's "question?"
			// although its editor was disabled for a while.
			Assert.Equal(new[] { "How many?", "Because.", "Well rated.", "question?" }, new string[] { oQQS.QuantityQuestion, oQQS.QualityJustification, oQQS.OverallInterpretation, oQQS.SystematicsQuestion });
			Assert.True(oPrj.FactorsCompleteInPeriod(oPrj.CurrentPeriod, ref sMessage, FactorType.SK));
		}

		[Fact]
		public void IndicatorDialogTakesTheDefinitionSourceAndInterpretation()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriodIdx = 0;
			Indicator oInd = (Indicator)oPrj.Indicators[0];
			string sMessage = null;
			// The sample sets none of definition, source or interpretation, and the indicators
			// count as incomplete until the dialog has filled them.
			Assert.False(oPrj.IndicatorsCompleteInPeriod(oPrj.CurrentPeriod, ref sMessage));
			using (DlgIndicatorDetails oDlg = new DlgIndicatorDetails(oPrj, oInd))
			{
				oDlg.Show();
				Row<CYNOVIO_Memo_WF>(oDlg, "Definition").Text = "Share of parts checked";
				Row<CYNOVIO_Memo_WF>(oDlg, "Source").Text = "Audit";
				Row<CYNOVIO_Memo_WF>(oDlg, "Interpretation").Text = "Too low";
				oDlg.AcceptButton.PerformClick();
			}
			Assert.Equal(new[] { "Share of parts checked", "Audit", "Too low" }, new string[] { oInd.Definition, oInd.Source, oInd.Interpretation });
			Assert.True(oPrj.IndicatorsCompleteInPeriod(oPrj.CurrentPeriod, ref sMessage));
		}

		[Fact]
		public void AFormattedTextOpenedAndConfirmedTwiceStaysAsItWas()
		{
			Project oPrj = SampleProject.Create();
			Indicator oInd = (Indicator)oPrj.Indicators[0];
			oInd.Definition = oInd.Interpretation = "text";
			// Definition and Interpretation get plain text. Source gets plain text together with
			// an RTF form that marks one word bold.
			oInd.Source = new FString("Audit bestanden", @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Audit \b bestanden\b0\par}");
			string sFirst = null;
			// Two rounds of opening and accepting. After each round the plain text and the bold
			// markup must survive, and the RTF after the second round must equal the first
			// round's.
			for (int i = 0; i < 2; i++)
			{
				using (DlgIndicatorDetails oDlg = new DlgIndicatorDetails(oPrj, oInd))
				{
					oDlg.Show();
					oDlg.AcceptButton.PerformClick();
				}
				Assert.Equal("Audit bestanden", oInd.Source.ToString());
				Assert.Contains(@"\b bestanden", oInd.Source.Formatted);
				// The null-coalescing keeps the value from the first round only.
				sFirst = sFirst ?? oInd.Source.Formatted;
			}
			Assert.Equal(sFirst, oInd.Source.Formatted);
		}

		[Fact]
		public void ActionDialogTakesTheTextsAndTheStateShown()
		{
			Project oPrj = SampleProject.Create();
			CYNOVIO.Data.Action oAction = (CYNOVIO.Data.Action)oPrj.Actions[0];
			string sMessage = null;
			// The action starts incomplete. It counts as complete once the texts, the leader and
			// the state FINISHED have been entered.
			Assert.False(oPrj.ActionsComplete(ref sMessage));
			using (DlgActionDetails oDlg = DlgActionDetails.Instance(oPrj, oAction))
			{
				// the one dialog may still name an earlier test's closed window as its owner
				oDlg.Owner = null;
				oDlg.Show();
				Assert.Equal("impact", Row<CYNOVIO_Memo_WF>(oDlg, "Impact").Text);
				Row<CYNOVIO_TextEdit>(oDlg, "Commissioned by").Text = "Board";
				// a yellow (empty) leader would ask first
				Row<CYNOVIO_TextEdit>(oDlg, cs20.S21048).Text = "Leader L";
				Row<CYNOVIO_Memo_WF>(oDlg, "Result").Text = "Fewer faults";
				Row<CYNOVIO_Memo_WF>(oDlg, "Procedure").Text = "Checks";
				Row<CYNOVIO_Memo_WF>(oDlg, "Resources").Text = "Two people";
				Row<CYNOVIO_Memo_WF>(oDlg, "Lessons learned").Text = "Start early";
				// The combo is set through its item object, and the saved State must be the
				// matching enum value.
				Row<CYNOVIO_ComboBox>(oDlg, cs20.S20007).SelectedItem = ComboBoxItems.CBIActionState.FINISHED;
				oDlg.AcceptButton.PerformClick();
			}
			// Impact is not edited, so its sample value "impact" must come back unchanged.
			Assert.Equal(new[] { "Board", "Fewer faults", "Checks", "Two people", "Start early", "impact" },
				new string[] { oAction.CommissionedBy, oAction.Result, oAction.Procedure, oAction.Resources, oAction.LessonsLearned, oAction.Impact });
			Assert.Equal(ActionState.FINISHED, oAction.State);
			Assert.True(oPrj.ActionsComplete(ref sMessage));
		}

		[Fact]
		public void SessionDialogRefusesAnEmptyTopicAndTakesAFilledOne()
		{
			Session oSession = ((Period)SampleProject.Create().Periods[0]).Sessions[0];
			using (DlgSessionDetails oDlg = new DlgSessionDetails(oSession))
			{
				oDlg.Show();
				// Editors are looked up by name directly in the dialog's Controls, so they must be
				// its direct children.
				Button oOK = (Button)oDlg.Controls["m_ButtonOK"];
				Assert.Equal("Kick-off", oDlg.Controls["m_oTextEditTopic"].Text);
				// A topic made only of a space counts as empty, so OK is disabled.
				oDlg.Controls["m_oTextEditTopic"].Text = " ";
				Assert.False(oOK.Enabled);

				oDlg.Controls["m_oTextEditTopic"].Text = "Review";
				oDlg.Controls["m_oTextEditLocation"].Text = "Room 1";
				oDlg.Controls["m_oTextEditFromUntil"].Text = "9-12";
				((CYNOVIO_DateEdit)oDlg.Controls["m_oDateEditDate"]).DateTime = new DateTime(2024, 6, 7);
				// Any non-blank topic enables OK again.
				Assert.True(oOK.Enabled);
				oOK.PerformClick();
				Assert.Equal(DialogResult.OK, oDlg.DialogResult);
			}
			Assert.Equal(new[] { "Review", "Room 1", "9-12" }, new[] { oSession.Topic, oSession.Location, oSession.FromUntil });
			Assert.Equal(new DateTime(2024, 6, 7), oSession.Date);
		}

		[Fact]
		public void SavingACopyBeforeTheDeletionWritesTheProjectFile()
		{
			Project oPrj = SampleProject.Create();
			// The name has no extension. The file is read back below with ".wbp" added, so the
			// save dialog must add it.
			string sFile = Path.ChangeExtension(SampleProject.TempFile(), null);
			using (ConfirmPeriodDataDeletionDialog oDlg = new ConfirmPeriodDataDeletionDialog(oPrj))
			using (Timer oTimer = new Timer { Interval = 200 })
			{
				oDlg.Show();
				// types the name into the file dialog and presses its Save button
				oTimer.Tick += (s, e) =>
				{
					// Stopping first lets the handler run only once while the modal save dialog
					// pumps messages.
					oTimer.Stop();
					// The save dialog is found among the open forms by its title cs20.S20029, and
					// the name box as the combo box whose text starts with cs20.S20027.
					Form oSave = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Text == cs20.S20029);
					oSave.Controls.OfType<ComboBox>().Single(c => c.Text.StartsWith(cs20.S20027)).Text = sFile;
					((Button)oSave.AcceptButton).PerformClick();
				};
				oTimer.Start();
				((Button)oDlg.Controls["m_oBtnSaveAs"]).PerformClick();
			}
			// WbpImporter lists the projects in the written file; it must hold exactly one, with
			// the sample's ID.
			Assert.Equal(oPrj.ID, new WbpImporter().AvailableProjects(sFile + ".wbp").Single().ID);
		}

		[Fact]
		public void QQSTableShowsARowPerFactorAndTheAverages()
		{
			Project oPrj = SampleProject.Create();
			oPrj.CurrentPeriod = (Period)oPrj.Periods[0];
			using (TableQQS oTable = new TableQQS { WorkingProject = oPrj })
			{
				// filled again, as a change of the type choice does
				oTable.ShowTables();
				// The second call must replace the rows rather than add to them, which the row
				// count below checks.
				oTable.ShowTables();
				DataGridView oGrid = oTable.Controls.OfType<DataGridView>().First(g => g.Dock == DockStyle.Fill);
				// Five factors plus one row of averages.
				Assert.Equal(6, oGrid.Rows.Count);
				for (int i = 1; i <= 5; i++)
				{
					DataGridViewCellCollection c = oGrid.Rows[i - 1].Cells;
					// For factor i the sample sets quality 20·i, quantity 15·i and systematics
					// 10·i. Columns 2 to 4 show quantity, quality and systematics. Column 5 is
					// their mean, for i = 2 (40+30+20)/3 = 30.0. Column 6 is 17.5·i, the mean of
					// quality and quantity, for i = 2 it is 35.0.
					Assert.Equal(new object[] { 15 * i, 20 * i, 10 * i, (15 * i).ToString("0.0"), (17.5 * i).ToString("0.0") },
						new[] { c[2].Value, c[3].Value, c[4].Value, c[5].Value, c[6].Value });
				}
				Assert.Equal("GP1", oGrid.Rows[0].Cells[0].Value);
				// each row in its factor type's colour
				DataGridView oTypes = oTable.Controls.OfType<DataGridView>().Single(g => g.Dock == DockStyle.Bottom);
				Assert.NotEqual(oTypes.Rows[0].DefaultCellStyle.BackColor, oTypes.Rows[4].DefaultCellStyle.BackColor);
				Assert.Equal("Factor GP", oGrid.Rows[0].Cells[1].Value);
				// In the averages row, column 5 is the mean of 15·i over the five factors:
				// 15·(1+2+3+4+5)/5 = 45.0.
				Assert.Equal(45.0.ToString("0.0"), oGrid.Rows[5].Cells[5].Value);
			}
		}

		[Fact]
		public void ImpactTableShowsTheSumsOfTheMatrix()
		{
			Project oPrj = SampleProject.Create();
			using (TableImpact oTable = new TableImpact { WorkingProject = oPrj })
			{
				oTable.ShowTable();
				DataGridView oGrid = oTable.Controls.OfType<DataGridView>().Single();
				Assert.Equal(5, oGrid.Rows.Count);
				// Returns the cells after the ID and name columns for the row whose first cell is
				// the given logical ID. Single throws on a missing or repeated ID.
				object[] Row(string sID) => oGrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == sID).Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value).ToArray();
				// HK1→SK1 has strength 3 and SK1→HK1 has strength -1. HK1's outgoing sum is 3 and
				// its incoming sum is 1, counted by magnitude. Its share is 3/(3+1) = 75% and its
				// quotient is 3/1 = 3.0.
				Assert.Equal(new object[] { 3, 1, 0.75.ToString("P0"), 3.0.ToString("0.0") }, Row("HK1"));
				// SK1 mirrors HK1: outgoing 1, incoming 3, share 1/4 = 25%, quotient 1/3 shown
				// with one decimal.
				Assert.Equal(new object[] { 1, 3, 0.25.ToString("P0"), (1 / 3.0).ToString("0.0") }, Row("SK1"));
				// GP1 has no influences: both sums are zero, the share is 0%, and "-" stands where
				// the quotient would divide by zero.
				Assert.Equal(new object[] { 0, 0, 0.0.ToString("P0"), "-" }, Row("GP1"));
			}
		}
	}
}
