/*
 * Opens two custom controls without a form. The memo's validation result follows its FText: red
 * when empty or null, green once set. The navigation bar gives each step's picture box an image.
 */
using System.Windows.Forms;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using Xunit;

namespace CYNOVIO.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void MemoOpensAndColoursAnEmptyRequiredText()
		{
			using (var oMemo = new CYNOVIO_Memo_WF())
			{
				oMemo.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
				// Assigning the validator judges the current, empty text at once.
				Assert.Equal(FieldValidateResultType.red, oMemo.LastValidationResult);
				oMemo.FText = "Topic";
				Assert.Equal("Topic", (string)oMemo.FText);
				Assert.Equal(FieldValidateResultType.green, oMemo.LastValidationResult);
				oMemo.FText = null;
				Assert.Null(oMemo.FText);
				Assert.Equal(FieldValidateResultType.red, oMemo.LastValidationResult);
			}
		}

		[Fact]
		public void NavBarOpensWithAnIconForEachStep()
		{
			using (var oNav = new NavBarControl_EAHE2())
			{
				oNav.EnableProcessStep(ProcessStep.STEP3);
				oNav.SetActiveProcessStep(ProcessStep.STEP1);
				oNav.SetProcessStepStatus(ProcessStep.STEP3, WorkingStatusType.FINISHED);
				// The indexer gives null for a missing name, so a missing box fails with a null
				// reference on Image.
				foreach (string sStep in new[] { "FRAME", "ICDEF", "QQS", "IND", "IMP", "ANA", "ACN", "CREA" })
					Assert.NotNull(((PictureBox)oNav.Controls["o_pictureBox_" + sStep]).Image);
			}
		}
	}
}
