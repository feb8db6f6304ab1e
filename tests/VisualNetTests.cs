/*
 * Renders the sample project's influence net through VisualNetPictureFactory and checks the
 * resulting image. NetImage is the single rendering path; WithoutInfluences zeroes every influence
 * strength, so comparing the two images shows whether influences reach the drawing.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using CYNOVIO.Data;
using CYNOVIO.VisualNet;
using Xunit;

namespace CYNOVIO.Tests
{
	public class VisualNetTests
	{
		static byte[] NetImage(Project oProject, string sInfluenceStrength = "1")
		{
			// Size and dpi are fixed, so two renderings can be compared byte for byte; only the
			// influence threshold varies.
			NameValueCollection aParams = new NameValueCollection { { "Width", "400" }, { "Height", "300" }, { "Dpi", "96" }, { "InfluenceStrength", sInfluenceStrength } };
			MemoryStream oStream = new VisualNetPictureFactory().GenerateVisualNetImage(oProject, aParams);
			Assert.NotNull(oStream);
			return oStream.ToArray();
		}

		static Project WithoutInfluences()
		{
			Project oProject = SampleProject.Create();
			foreach (InfluenceMatrix oMatrix in oProject.InfluenceMatrices)
				foreach (Influence oInfluence in oMatrix.Influences() ?? new ArrayList())
					oInfluence.Strength = 0;
			return oProject;
		}

		[Fact]
		public void NetImageDrawsFactorsAndInfluences()
		{
			byte[] aWith = NetImage(SampleProject.Create());
			using (Bitmap oBitmap = new Bitmap(new MemoryStream(aWith)))
			{
				Assert.Equal(new Size(600, 450), oBitmap.Size);
				int iInk = 0;
				// Every second pixel in each direction is sampled; one darker than brightness 0.9
				// counts as ink.
				for (int x = 0; x < oBitmap.Width; x += 2)
					for (int y = 0; y < oBitmap.Height; y += 2)
						if (oBitmap.GetPixel(x, y).GetBrightness() < 0.9f)
							iInk++;
				Assert.True(iInk > 200, "ink " + iInk);
			}
			Assert.NotEqual(aWith, NetImage(WithoutInfluences()));
		}

		[Fact]
		public void InfluencesWeakerThanTheThresholdAreLeftOut()
		{
			// The sample's strengths all fall below 4, so that threshold draws exactly the
			// zero-strength picture.
			Assert.Equal(NetImage(WithoutInfluences()), NetImage(SampleProject.Create(), "4"));
		}
	}
}
