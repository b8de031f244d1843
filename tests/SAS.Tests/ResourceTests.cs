using Xunit;

namespace SAS.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ResourceStringAndRibbonLabelLoadByName()
        {
            Assert.False(string.IsNullOrEmpty(Properties.Resources.AlbumForm_ToolTipUndo));
            string label = Ribbon.ResourceManager.GetString(string.Format("{0}_LabelTitle", RibbonMarkupCommands.cmdButtonNew));
            Assert.False(string.IsNullOrEmpty(label));
        }
    }
}
