using System;
using System.Windows.Forms;
using Xunit;
using Ixronex.Common.Help;

public class SmokeTests
{
	[Fact]
	public void Opens()
	{
		HelpForm form = new HelpForm(true);
		form.Show();
		Application.DoEvents();
		Assert.True(form.EditMode);
		Assert.Equal("Helper", Application.ProductName);
		form.Close();
	}
}
