/*
 * Pans the network while the left button is dragged. A press records the start point, hooks
 * MouseMove and LostMouseCapture, and captures the mouse; each move pans by the distance from the
 * previous point. Button up, lost capture or uninstalling ends the drag through Clear. A non-null
 * lastPoint marks a drag in progress, and the cursor saved at install is restored when the drag
 * ends.
 */
using System;
using System.Windows;
using System.Windows.Input;




namespace ZalmeNia.Network.Interaction
{
	public class PanInteractionHandler : BasicInteractionHandler
	{
        /// <summary>
        /// Initializes a new instance of the PanInteractionHandler class.
        /// </summary>
        /// <param name="network">the network</param>
        public PanInteractionHandler(Network network)
			: base(network)
		{
		}
		
		
		
		public override void InstallListeners()
		{
			network.NetworkCanvas.MouseLeftButtonDown += HandleMouseLeftButtonDown;
			network.NetworkCanvas.MouseLeftButtonUp += HandleMouseLeftButtonUp;
		    
		    oldCursor = network.NetworkCanvas.Cursor;
		}
        
        
        
        public override void UninstallListeners()
		{
			network.NetworkCanvas.MouseLeftButtonDown -= HandleMouseLeftButtonDown;
			network.NetworkCanvas.MouseLeftButtonUp -= HandleMouseLeftButtonUp;
			this.Clear();
		}
        
        
        
        private Cursor oldCursor;
        private Point? lastPoint = null;
        private void HandleMouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
		{
			lastPoint = e.GetPosition(network);
            
            network.NetworkCanvas.MouseMove += HandleMouseMove;
            network.NetworkCanvas.LostMouseCapture += HandleLostMouseCapture;
            
            network.NetworkCanvas.Cursor = Cursors.Hand;
            network.NetworkCanvas.CaptureMouse();
		}
        
        
        
        private void HandleMouseMove(Object sender, MouseEventArgs e)
		{
			if(lastPoint == null)
			{
			    return;
			}
			
			Point newPoint = e.GetPosition(network);
			// The delta is old minus new, so dragging 10 units to the right passes dx = -10 to
			// PanNetwork.
			Double dx = lastPoint.Value.X - newPoint.X;
			Double dy = lastPoint.Value.Y - newPoint.Y;
			
			this.network.PanNetwork(dx, dy);
			
			// Storing the new point makes each pan step relative to the previous move, not to the
			// original press.
			lastPoint = newPoint;
		}
		
		
		
        private void HandleMouseLeftButtonUp(Object sender, MouseEventArgs e)
		{
			this.Clear();
		}
		
		
		
        private void HandleLostMouseCapture(Object sender, MouseEventArgs e)
		{
			this.Clear();
		}
        
        
        
        private void Clear()
		{
		    // The guard makes Clear do nothing when no drag is active, so a button up followed by
		    // lost capture runs the cleanup only once.
		    if(lastPoint != null)
		    {
		        // Handlers are detached before ReleaseMouseCapture, so the LostMouseCapture that
		        // the release raises does not re-enter Clear while lastPoint is still set.
		        network.NetworkCanvas.MouseMove -= HandleMouseMove;
                network.NetworkCanvas.LostMouseCapture -= HandleLostMouseCapture;
    
                network.NetworkCanvas.Cursor = oldCursor;
                network.NetworkCanvas.ReleaseMouseCapture();
                
                lastPoint = null;
		    }
		}
	}
}
