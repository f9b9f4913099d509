using MelvoTix.Xamarin.Base.Controls;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    [Collection("App")]
    public class ControlsTests
    {
        [Fact]
        public void DataLayoutShowsTheLoaderThenTheLabelOrTheContent()
        {
            var content = new Label();
            var layout = new DataLayout { Content = content };
            var children = ((AbsoluteLayout)((ContentView)layout).Content).Children;
            var loader = (LoadingControl)children[0];
            var label = (LabelControl)children[1];

            layout.IsLoading = true;
            Assert.True(loader.IsVisible && loader.IsRunning);
            Assert.False(label.IsVisible || content.IsVisible);

            layout.IsLoading = false;
            Assert.False(loader.IsVisible || loader.IsRunning || content.IsVisible);
            Assert.True(label.IsVisible);

            layout.IsLoading = true;
            layout.HasData = true;
            Assert.False(content.IsVisible);
            layout.IsLoading = false;
            Assert.True(content.IsVisible);
            Assert.False(label.IsVisible || loader.IsVisible);
        }
    }
}
