// Stands in for U2UConsult.CircularProgressBar (a busy indicator from a published WPF sample):
// a ring of dots that turns while the control is shown.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace U2UConsult
{
    public class CircularProgressBar : UserControl
    {
        public CircularProgressBar()
        {
            Width = 20;
            Height = 20;
            Canvas canvas = new Canvas { Width = 20, Height = 20 };
            for (int i = 0; i < 8; i++)
            {
                double angle = i * Math.PI / 4;
                Ellipse dot = new Ellipse { Width = 4, Height = 4, Fill = Brushes.SteelBlue, Opacity = 0.3 + i * 0.09 };
                Canvas.SetLeft(dot, 8 + 7 * Math.Cos(angle));
                Canvas.SetTop(dot, 8 + 7 * Math.Sin(angle));
                canvas.Children.Add(dot);
            }
            RotateTransform rotate = new RotateTransform(0, 10, 10);
            canvas.RenderTransform = rotate;
            Content = canvas;
            rotate.BeginAnimation(RotateTransform.AngleProperty,
                new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever });
        }
    }
}
