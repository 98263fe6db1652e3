using System.Windows.Forms;
using Xunit;

namespace SharedPhidgetsConnector.Tests
{
	/// <summary>Job 1: the start of the program.</summary>
	public class StartTests
	{
		#region public void WithAConfigTheWindowOpensConnected()
		[Fact]
		public void WithAConfigTheWindowOpensConnected()
		{
			using (Harness h = new Harness())
			{
				h.Start();
				Assert.True(Harness.WaitFor(delegate { return ((Label) h.Get("labelSDStatus")).Text == "Connected"; }));
				Assert.Equal(h.Url, ((TextBox) h.Get("textBoxSharedDictionary")).Text);
			}
		}
		#endregion
	}
}
