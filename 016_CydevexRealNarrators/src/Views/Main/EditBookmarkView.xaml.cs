/*
 * Links a media player to bookmark editing in a WPF control. When the media control raises its
 * input event, the selected media's shape id and the current playback position are turned into a
 * bookmark tag. That tag is sent, as a replacement, to the editor context attached to this view.
 * Choosing a bookmark in the list seeks the player to that bookmark's position.
 */
using System;
using System.Windows.Controls;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.PptApp.Edit;

namespace Cydevex.RealNarrators.Views.Main
{
    /// <summary>
    /// EditBookmarkView.xaml の相互作用ロジック
    /// </summary>
    public partial class EditBookmarkView : UserControl
    {
        public EditBookmarkView()
        {
            InitializeComponent();
        }

        // Media Inputイベント
        private void Rn3Media_OnInput(object sender, EventArgs e)
        {
            var media = MediaListBox.SelectedItem as MediaInfo;
            var id = media?.ShapeInfo?.Id;
            var mediaPos = Rn3Media.MediaPosition;

            // No tag is sent when no media item is selected or it has no shape id.
            if (id != null)
            {
                var s = CreateTag(id.Value, mediaPos.TotalSeconds);
                var contextNum = AvalonEditContext.GetContext(this);
                EditMessageService.Raise(s, contextNum, InputMethod.Replace);
            }
        }

        // Tagの作成
        private string CreateTag(int id, double pos)
        {
            // The position is written with three decimals, e.g. id 5 at 12.34567 s gives
            // <SBookmark5,12.346>.
            return $"<SBookmark{id},{pos:F3}>";
        }

        private void BookMarkListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                var selectedItem = listBox.SelectedItem as BookMarkInfo;
                if (selectedItem != null)
                {
                    Rn3Media.MediaPosition = selectedItem.Position;
                }
            }
        }
    }
}
