/*
 * Wraps one child view and lets a pinch gesture zoom and pan it. Scale and pan offsets are kept in
 * fields across gestures, so a new pinch continues from where the last one stopped.
 */
using System;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Utils
{
	public class PinchToZoomContainer : ContentView
	{
		private double currentScale = 1;
		private double startScale = 1;
		private double xOffset = 0;
		private double yOffset = 0;

		public PinchToZoomContainer()
		{
            var pinchGesture = new PinchGestureRecognizer();
            pinchGesture.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinchGesture);
        }

		void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			if (e.Status == GestureStatus.Started)
			{
				startScale = Content.Scale;
				// Anchoring at the top-left makes the translation arithmetic below measure from
				// the content's origin.
				Content.AnchorX = 0;
				Content.AnchorY = 0;
			}
			if (e.Status == GestureStatus.Running)
			{
				// Growth is weighted by the scale at gesture start and floored at 1. For example,
				// a start scale of 2 with e.Scale 1.1 adds 0.2.
				currentScale += (e.Scale - 1) * startScale;
				currentScale = Math.Max(1, currentScale);

				var renderedX = Content.X + xOffset;
				var deltaX = renderedX / Width;
				var deltaWidth = Width / (Content.Width * startScale);
				var originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

				var renderedY = Content.Y + yOffset;
				var deltaY = renderedY / Height;
				var deltaHeight = Height / (Content.Height * startScale);
				var originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

				var targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
				var targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

				// Translation is kept between minus the overflow and 0, so the zoomed content
				// still covers the container. At scale 2, a 300-wide child may shift left by up to
				// 300.
				Content.TranslationX =
					targetX.Clamp(-Content.Width * (currentScale - 1), 0);
				Content.TranslationY =
					targetY.Clamp(-Content.Height * (currentScale - 1), 0);
				Content.Scale = currentScale;
			}
			if (e.Status == GestureStatus.Completed)
			{
				xOffset = Content.TranslationX;
				yOffset = Content.TranslationY;
			}

		}
	}
}
