using System;
using System.IO;
using Xunit;

namespace PELVAZO.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void MissingProjectFileReadsFalseWithEmptyLists()
        {
            FileProject file = new FileProject(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gpl"));
            Assert.False(file.Read());
            Assert.Empty(file.File_paths);
            Assert.Empty(file.Folder_paths);
        }
    }
}
