/*
 * Lets a WPF ScrollViewer be scrolled by animation: dependency properties on this element pass
 * their values on to a bound ScrollViewer, whose own offsets can only be set by method calls. Four
 * relay commands check whether the viewer can still move in a direction. When run, they build a
 * DoubleAnimation of a fraction of the scrollable extent and play it on a multiplier property. Its
 * change callback multiplies each frame by ScrollableHeight or ScrollableWidth and scrolls the
 * viewer. One step is one item container, measured from the first item of the bound ItemsControl,
 * or the fallback sizes when that item has no container yet.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AntiBrowserSpyLibrary.Utils;

namespace AntiBrowserSpy.Controls
{
    /// <summary>
    ///     Databinding requires that any object participating in a binding must be Animatable.
    ///     ScrollViewer.ScrollToHorzontalOffest requires a databinding, but is not animatable.
    ///     Thus, this pesky Animatable object is required to assist with the animation
    ///     calculations between the source and the target values.
    /// </summary>
    public class ScrollViewerOffsetMediator : FrameworkElement
    {
        /// <summary>
        /// Chooses both the axis and the sign of the step in ToggleScrolling; Up and Down animate
        /// the height multiplier, Left and Right the width multiplier.
        /// </summary>
        private enum ScrollDirection
        {
            Up,
            Down,
            Left,
            Right
        }

        #region ScrollViewer

        /// <summary>
        /// The change callback lets a newly assigned viewer take on the offsets the mediator
        /// already holds.
        /// </summary>
        public static readonly DependencyProperty ScrollViewerProperty = DependencyProperty.Register(
            "ScrollViewer", typeof (ScrollViewer), typeof (ScrollViewerOffsetMediator),
            new PropertyMetadata(OnScrollViewerChanged));

        public ScrollViewer ScrollViewer
        {
            get { return (ScrollViewer) GetValue(ScrollViewerProperty); }
            set { SetValue(ScrollViewerProperty, value); }
        }

        /// <summary>
        /// Copies the current VerticalOffset and HorizontalOffset to the new viewer; with both at
        /// their default of 0, a new viewer is scrolled to the top-left corner. Clearing the
        /// property to null only returns.
        /// </summary>
        private static void OnScrollViewerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator) o;
            var scrollViewer = (ScrollViewer) e.NewValue;
            if (scrollViewer == null) return;
            scrollViewer.ScrollToVerticalOffset(mediator.VerticalOffset);
            scrollViewer.ScrollToHorizontalOffset(mediator.HorizontalOffset);
        }

        #endregion ScrollViewer

        #region VerticalOffset

        /// <summary>
        /// Holds an absolute pixel offset, unlike the multiplier properties, which hold fractions
        /// of the scrollable extent.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
            "VerticalOffset", typeof (double), typeof (ScrollViewerOffsetMediator),
            new PropertyMetadata(OnVerticalOffsetChanged));

        public double VerticalOffset
        {
            get { return (double) GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        /// <summary>
        /// With no viewer attached the value is only stored, and OnScrollViewerChanged applies it
        /// once a viewer is set.
        /// </summary>
        public static void OnVerticalOffsetChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator) o;
            if (mediator.ScrollViewer != null)
                mediator.ScrollViewer.ScrollToVerticalOffset((double) e.NewValue);
        }

        #endregion VerticalOffset

        #region HorizontalOffset

        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
            "HorizontalOffset", typeof (double), typeof (ScrollViewerOffsetMediator),
            new PropertyMetadata(OnHorizontalOffsetChanged));

        public double HorizontalOffset
        {
            get { return (double) GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Horizontal counterpart of OnVerticalOffsetChanged, with the same handling when no viewer
        /// is attached.
        /// </summary>
        public static void OnHorizontalOffsetChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator) o;
            if (mediator.ScrollViewer != null)
                mediator.ScrollViewer.ScrollToHorizontalOffset((double) e.NewValue);
        }

        #endregion HorizontalOffset

        #region ScrollableHeightMultiplier

        /// <summary>
        /// Fraction of the scrollable height; this is the property the Up and Down commands
        /// animate.
        /// </summary>
        public static readonly DependencyProperty ScrollableHeightMultiplierProperty =
            DependencyProperty.Register(
                "ScrollableHeightMultiplier", typeof (double), typeof (ScrollViewerOffsetMediator),
                new PropertyMetadata(OnScrollableHeightMultiplierChanged));

        public double ScrollableHeightMultiplier
        {
            get { return (double) GetValue(ScrollableHeightMultiplierProperty); }
            set { SetValue(ScrollableHeightMultiplierProperty, value); }
        }

        public static void OnScrollableHeightMultiplierChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator) o;
            var scrollViewer = mediator.ScrollViewer;
            if (scrollViewer == null) return;
            // Each frame's fraction is scaled by the current ScrollableHeight, so 0.5 of 800
            // scrolls to 400; values outside 0 to 1 are passed on unscaled beyond the
            // multiplication.
            scrollViewer.ScrollToVerticalOffset((double) e.NewValue*scrollViewer.ScrollableHeight);
        }

        #endregion ScrollableHeightMultiplier

        #region ScrollableWidthMultiplier

        public static readonly DependencyProperty ScrollableWidthMultiplierProperty =
            DependencyProperty.Register(
                "ScrollableWidthMultiplier", typeof (double), typeof (ScrollViewerOffsetMediator),
                new PropertyMetadata(OnScrollableWidthMultiplierChanged));

        public double ScrollableWidthMultiplier
        {
            get { return (double) GetValue(ScrollableWidthMultiplierProperty); }
            set { SetValue(ScrollableWidthMultiplierProperty, value); }
        }

        public static void OnScrollableWidthMultiplierChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var mediator = (ScrollViewerOffsetMediator) o;
            var scrollViewer = mediator.ScrollViewer;
            if (scrollViewer == null) return;
            // This is the property the Left and Right commands animate. Each animated fraction is
            // scaled by the current ScrollableWidth, so 0.25 of 1200 scrolls to 300.
            scrollViewer.ScrollToHorizontalOffset((double) e.NewValue*scrollViewer.ScrollableWidth);
        }

        #endregion ScrollableWidthMultiplier

        #region FallBackContainerHeight

        /// <summary>
        /// Used as the vertical step by ToggleScrolling when the first item has no generated
        /// container; at its default of 0 with no margin, From and To come out equal.
        /// </summary>
        public static readonly DependencyProperty FallBackContainerHeightProperty = DependencyProperty.Register(
            "FallBackContainerHeight", typeof (double), typeof (ScrollViewerOffsetMediator), new PropertyMetadata());

        public double FallBackContainerHeight
        {
            get { return (double) GetValue(FallBackContainerHeightProperty); }
            set { SetValue(FallBackContainerHeightProperty, value); }
        }

        #endregion FallBackContainerHeight

        #region FallBackContainerWidth

        /// <summary>
        /// Horizontal step used when no container exists; the Left and Right snapping arithmetic
        /// also divides by it in that case.
        /// </summary>
        public static readonly DependencyProperty FallBackContainerWidthProperty = DependencyProperty.Register(
            "FallBackContainerWidth", typeof (double), typeof (ScrollViewerOffsetMediator), new PropertyMetadata());

        public double FallBackContainerWidth
        {
            get { return (double) GetValue(FallBackContainerWidthProperty); }
            set { SetValue(FallBackContainerWidthProperty, value); }
        }

        #endregion FallBackContainerWidth

        #region ItemsControl

        /// <summary>
        /// Has no change callback and is read only when a command runs; ToggleScrolling indexes
        /// Items[0], so it expects this to be set and to hold at least one item.
        /// </summary>
        public static readonly DependencyProperty ItemsControlProperty = DependencyProperty.Register(
            "ItemsControl", typeof (ItemsControl), typeof (ScrollViewerOffsetMediator));

        public ItemsControl ItemsControl
        {
            get { return (ItemsControl) GetValue(ItemsControlProperty); }
            set { SetValue(ItemsControlProperty, value); }
        }

        #endregion ItemsControl

        #region EasingMode

        /// <summary>
        /// Applied to the QuarticEase of every scroll animation; with the default EaseOut the
        /// motion slows as it nears its target.
        /// </summary>
        public static readonly DependencyProperty EasingModeProperty = DependencyProperty.Register(
            "EasingMode", typeof (EasingMode), typeof (ScrollViewerOffsetMediator), new PropertyMetadata(EasingMode.EaseOut));

        public EasingMode EasingMode
        {
            get { return (EasingMode) GetValue(EasingModeProperty); }
            set { SetValue(EasingModeProperty, value); }
        }

        #endregion

        /// <summary>
        /// default constructor
        /// </summary>
        public ScrollViewerOffsetMediator()
        {
            // Each command pairs an action with the predicate that enables it, and the predicates
            // read the live ScrollViewer state.
            ScrollLeftButton = new RelayCommand(ScrollLeft, CanScrollLeft);
            ScrollRightButton = new RelayCommand(ScrollRight, CanScrollRight);
            ScrollUpButton = new RelayCommand(ScrollUp, CanScrollUp);
            ScrollDownButton = new RelayCommand(ScrollDown, CanScrollDown);
            ItemIndex = 0;
        }

        #region ItemIndex

        /// <summary>
        /// property to simulate a tab-index for horizontal scrolling
        /// </summary>
        public int ItemIndex { get; set; }

        #endregion

        #region Scroll Commands

        /// <summary>
        /// relay-commands for different scroll directions
        /// </summary>
        public ICommand ScrollLeftButton { get; set; }
        public ICommand ScrollRightButton { get; set; }
        public ICommand ScrollUpButton { get; set; }
        public ICommand ScrollDownButton { get; set; }

        /// <summary>
        /// a scroll direction can only be invoked if the maximum has not been reached yet
        /// </summary>
        private bool CanScrollLeft(object obj)
        {
            // Without a viewer no direction is available, so all four predicates report false.
            if (ScrollViewer == null)
                return false;

            // Left stays enabled while the offset is more than 0.1 px from 0, so an offset of 0.05
            // already counts as the start.
            return Math.Abs(ScrollViewer.HorizontalOffset) > 0.1;
        }

        /// <summary>
        /// a scroll direction can only be invoked if the maximum has not been reached yet
        /// </summary>
        private bool CanScrollUp(object obj)
        {
            if (ScrollViewer == null)
                return false;

            // Up uses the same 0.1 tolerance on the vertical offset.
            return Math.Abs(ScrollViewer.VerticalOffset) > 0.1;
        }

        /// <summary>
        /// a scroll direction can only be invoked if the maximum has not been reached yet
        /// </summary>
        private bool CanScrollRight(object obj)
        {
            if (ScrollViewer == null)
                return false;

            // Right is disabled within 0.1 of the end; with ScrollableWidth 1200, an offset of
            // 1199.95 counts as the end.
            return Math.Abs(ScrollViewer.ScrollableWidth - ScrollViewer.HorizontalOffset) > 0.1;
        }

        /// <summary>
        /// a scroll direction can only be invoked if the maximum has not been reached yet
        /// </summary>
        private bool CanScrollDown(object obj)
        {
            if (ScrollViewer == null)
                return false;

            // Down applies the same end test to ScrollableHeight and VerticalOffset.
            return Math.Abs(ScrollViewer.ScrollableHeight - ScrollViewer.VerticalOffset) > 0.1;
        }

        /// <summary>
        /// invoked by the relay-command for the left direction
        /// </summary>
        private void ScrollLeft(object obj)
        {
            ToggleScrolling(ScrollDirection.Left);
        }

        /// <summary>
        /// invoked by the relay-command for the right direction
        /// </summary>
        private void ScrollRight(object obj)
        {
            ToggleScrolling(ScrollDirection.Right);
        }

        /// <summary>
        /// invoked by the relay-command for the up direction
        /// </summary>
        private void ScrollUp(object obj)
        {
            ToggleScrolling(ScrollDirection.Up);
        }

        /// <summary>
        /// invoked by the relay-command for the down direction
        /// </summary>
        private void ScrollDown(object obj)
        {
            ToggleScrolling(ScrollDirection.Down);
        }

        /// <summary>
        /// checks the scroll direction to invoke the appropriate animation
        /// </summary>
        private void ToggleScrolling(ScrollDirection direction)
        {
            // From and To are set as fractions rather than pixels, because the animation targets a
            // multiplier property.
            var animation = new DoubleAnimation();
            // Only the first item's container is measured, so each step assumes every item shares
            // its size and margin.
            var container =
                ItemsControl.ItemContainerGenerator.ContainerFromItem(ItemsControl.Items[0]) as FrameworkElement;
            // if no container is actually on the screen yet, then use the fall back sizes
            // for the evaluation of the next offset
            var containerWidth = container != null ? container.ActualWidth : FallBackContainerWidth;
            var containerHeight = container != null ? container.ActualHeight : FallBackContainerHeight;
            var padding = container != null ? container.Margin : new Thickness(0);
            // One horizontal step is the container width plus its left and right margins, for
            // example 280 + 10 + 10 = 300.
            var totalElementWidth = containerWidth + padding.Left + padding.Right;

            switch (direction)
            {
                case ScrollDirection.Up:
                    // Starting from the viewer's current fraction makes the animation begin where
                    // the viewer already is.
                    animation.From = ScrollViewer.VerticalOffset/
                                     ScrollViewer.ScrollableHeight;
                    // Moves back one container height plus vertical margins: offset 600, height
                    // 180 and margins 10 + 10 give 400, and 400 / 800 gives 0.5.
                    animation.To = (ScrollViewer.VerticalOffset - containerHeight - padding.Top - padding.Bottom) /
                                   ScrollViewer.ScrollableHeight;
                    break;
                case ScrollDirection.Down:
                    animation.From = ScrollViewer.VerticalOffset/
                                     ScrollViewer.ScrollableHeight;
                    // Moves forward by the same amount: with the numbers above, 600 + 200 = 800,
                    // which gives 1.0.
                    animation.To = (ScrollViewer.VerticalOffset + containerHeight + padding.Top + padding.Bottom)/
                                   ScrollViewer.ScrollableHeight;
                    break;
                case ScrollDirection.Left:
                    animation.From = ScrollViewer.HorizontalOffset/
                                     ScrollViewer.ScrollableWidth;
                    // By default the target is one full step left of the current offset, which
                    // fits when the offset sits on a step boundary.
                    animation.To = (ScrollViewer.HorizontalOffset - containerWidth - padding.Left - padding.Right)/
                                   ScrollViewer.ScrollableWidth;

                    // If the offset is off a boundary, the target is recomputed: with step 300 and
                    // offset 750, 750 % 300 = 150, Math.Floor(2.5) = 2, and (2 - 1) * 300 = 300.
                    if (ScrollViewer.HorizontalOffset%(totalElementWidth) != 0)
                    {
                        var destination = ((Math.Floor(ScrollViewer.HorizontalOffset/(totalElementWidth))-1)*(totalElementWidth));
                        animation.To = destination/ScrollViewer.ScrollableWidth;
                    }
                    // Both operands are truncated to int before the integer division; the zero
                    // check covers a sum below 1. The index is taken from the offset before the
                    // animation runs.
                    if ((int)(ScrollViewer.HorizontalOffset + totalElementWidth) == 0)
                    {
                        ItemIndex = 0;
                    }
                    else
                    {
                        // Example: ScrollableWidth 1200, offset 300 and step 300 give 1200 / 600 =
                        // 2.
                        ItemIndex = (int)ScrollViewer.ScrollableWidth / (int)(ScrollViewer.HorizontalOffset + totalElementWidth);
                    }
                    break;
                case ScrollDirection.Right:
                    animation.From = ScrollViewer.HorizontalOffset/
                                     ScrollViewer.ScrollableWidth;
                    // By default the target is one full step right of the current offset.
                    animation.To = (ScrollViewer.HorizontalOffset + containerWidth + padding.Left + padding.Right)/
                                   ScrollViewer.ScrollableWidth;

                    // An offset off a boundary is recomputed upward: with offset 750 and step 300,
                    // Math.Ceiling(2.5) = 3, (3 + 1) * 300 = 1200, which is 1.0 of a 1200
                    // ScrollableWidth.
                    if (ScrollViewer.HorizontalOffset%(totalElementWidth) != 0)
                    {
                        var destination = ((Math.Ceiling(ScrollViewer.HorizontalOffset / (totalElementWidth))+1)*(totalElementWidth));
                        animation.To = destination / ScrollViewer.ScrollableWidth;
                    }
                    // Same truncated integer division and zero check as the Left case, taken from
                    // the offset before scrolling.
                    if ((int)(ScrollViewer.HorizontalOffset + totalElementWidth) == 0)
                    {
                        ItemIndex = 0;
                    }
                    else
                    {
                        ItemIndex = (int)ScrollViewer.ScrollableWidth / (int)(ScrollViewer.HorizontalOffset + totalElementWidth);
                    }
                    break;
                default:
                    // Only reached by a value outside the four named members of the enum.
                    throw new ArgumentOutOfRangeException("direction", direction, null);
            }
            // No Duration is set, so the WPF default duration for a DoubleAnimation applies.
            animation.EasingFunction = new QuarticEase { EasingMode = EasingMode };
            // With the default handoff, starting an animation on a property replaces any running
            // animation on it. Each frame then runs the matching multiplier callback, which moves
            // the viewer.
            BeginAnimation(direction == ScrollDirection.Up || direction == ScrollDirection.Down
                ? ScrollableHeightMultiplierProperty : ScrollableWidthMultiplierProperty, animation);
        }

        #endregion
    }
}
