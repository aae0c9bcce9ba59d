/*
 * Lets the user drag the hosting window by pressing the left mouse button anywhere on the login
 * view and moving. The press records a start point and captures the mouse, each move shifts the
 * window by the offset from that point, and the release ends the drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenmeTra.Bizlogic.Common;
using RenmeTra.Bizlogic.@global;
using static RenmeTra.Bizlogic.Golobal;

namespace RenmeTra.CommonView.Views
{
    /// <summary>
    /// FrmLoginView.xaml 的交互逻辑
    /// </summary>
    public partial class FrmLoginView : UserControl
    {
        public FrmLoginView()
        {
            this.InitializeComponent();
           
        }
        /// <summary>
        /// Null means no drag is in progress; set on press and cleared on release.
        /// </summary>
        private Point? dragStartPoint = null;

        // 鼠标按下事件
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragStartPoint = e.GetPosition(null);
            // Capture keeps move and release events arriving even when a fast drag leaves the
            // control.
            this.CaptureMouse();
            e.Handled = true;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragStartPoint != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // The position is taken relative to the window, which moves with the cursor.
                // Pressing at (10,10) and moving to (15,12) shifts the window by (5,2), after
                // which the cursor is back at (10,10), so the start point never needs updating.
                Point relativePosition = e.GetPosition(null);

                // 计算位移向量
                Vector moveVector = relativePosition - dragStartPoint.Value;

                // 获取所在窗口
                Window window = Window.GetWindow(this);

                // 移动窗口位置
                if (window != null)
                {
                    window.Left += moveVector.X;
                    window.Top += moveVector.Y;
                }
            }
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartPoint = null;
            // Releases the capture taken on press so other elements receive mouse input again.
            this.ReleaseMouseCapture();
            e.Handled = true;
        }
    }
}
