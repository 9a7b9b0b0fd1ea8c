/*
 * A drop-down-list combo box that draws its own items and treats any item whose text contains "*"
 * as unavailable. DrawItem paints such items grey and bold and never highlights them.
 * SelectedIndexChanged moves a selection that lands on one to the nearest unstarred item after it,
 * or failing that, before it. Both handlers read the item text through ToString, so the rule holds
 * for any item type.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace PrintClient.ComponentUtils
{
    /// <summary>
    /// 自带滚轮 不会改变选项
    /// </summary>
    public class MyComboBox : ComboBox
    {
        /// <summary>
        /// Nothing in this class assigns it, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MyComboBox()
        {
            //双缓存
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // OwnerDrawFixed makes DrawItem run for every item, each ItemHeight (15) pixels tall.
            // DropDownList lets the user pick from the list but not type text.
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ItemHeight = 15;
            DrawItem += new DrawItemEventHandler(MyComboBox_DrawItem);
            SelectedIndexChanged += MyComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// 当前改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and then there is nothing to redirect.
            if (SelectedIndex >= 0)
            {
                string tag = Items[SelectedIndex].ToString();
                // An item whose text has a "*" anywhere is treated as disabled, as DrawItem greys
                // it.
                if (tag.IndexOf("*") >= 0)
                {
                    // Records whether a later unstarred item was found, so the backward search
                    // runs only when none was.
                    bool flag = false;
                    if (SelectedIndex < Items.Count - 1)
                    {
                        for (int i = SelectedIndex + 1; i < Items.Count; i++)
                        {
                            string temp = Items[i].ToString();
                            if (temp.IndexOf("*") < 0)
                            {
                                // Setting SelectedIndex raises this handler again, but the new
                                // item has no "*", so that nested call changes nothing. With items
                                // "A", "*B", "C", picking index 1 moves the selection to 2.
                                SelectedIndex = i;
                                flag = true;
                                break;
                            }
                        }
                    }

                    if (!flag)
                    {
                        // With items "A", "*B", "*C", picking index 2 finds nothing after it, so
                        // this search walks back past "*B" to index 0. If every item is starred,
                        // the starred selection stays.
                        if (SelectedIndex > 0)
                        {
                            for (int i = SelectedIndex - 1; i >= 0; i--)
                            {
                                string temp = Items[i].ToString();
                                if (temp.IndexOf("*") < 0)
                                {
                                    SelectedIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Draws one item: the background first, then the text at the top-left of the item's
        /// bounds.
        /// </summary>
        private void MyComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to draw, for example in the edit area with nothing
            // selected.
            if (e.Index < 0) return;
            //获取当前项的文本
            string content = (sender as MyComboBox).Items[e.Index].ToString();
            //创建矩形
            Rectangle rect = e.Bounds;
            //判断是否获得焦点，和是否可用
            if ((e.State & DrawItemState.Selected) > 0 && content.IndexOf("*") < 0)
            {
                //绘制背景
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
            }
            else
            {
                //绘制背景
                e.Graphics.FillRectangle(SystemBrushes.Window, rect);
            }
            // The bold font is created only for this call and disposed after drawing. The
            // control's own Font, used in the other branch, is left alone.
            if (content.IndexOf("*") >= 0)
            {
                //创建粗体的字体样式
                using (Font myFont = new Font((sender as MyComboBox).Font, FontStyle.Bold))
                {
                    //绘制文本
                    e.Graphics.DrawString(content, myFont, Brushes.Gray, rect.X, rect.Y);
                }
            }
            else
            {
                e.Graphics.DrawString(content, (sender as MyComboBox).Font, Brushes.Black, rect.X, rect.Y);
            }




        }



        /// <summary>
        /// Disposes the components container, if one was set, before the base ComboBox releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MyComboBox
            // 
            this.Name = "MyComboBox";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
