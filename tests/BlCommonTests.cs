/*
 * Checks how BL.Common.ApplyEsiNaming fills a naming pattern: the container file name, the URL
 * file name without query or extension, the source number plus one, and zero-padded item numbers.
 */
using Xunit;

namespace Tests
{
    /// <summary>Rules of BL.Common that the transformations rest on.</summary>
    public class BlCommonTests
    {
        [Fact]
        public void EsiNaming_FillsThePlaceholders()
        {
            var item = new DTO.RealSource { ContainerPath = "/in/news.xml", SourceNumber = 0, LocalItemNumber = 2, GlobalItemNumber = 7, EsiNaming = "<source>_<esi>_<source#>_<esi00#>_<0#>" };
            Assert.Equal("news_pic_1_002_07", BL.Common.ApplyEsiNaming("http://h/a/pic.jpg?w=5", item));
        }
    }
}
