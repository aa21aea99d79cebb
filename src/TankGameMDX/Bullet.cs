/*
 * Holds one bullet's position, speed and angle as plain mutable data, with no movement logic of
 * its own; a new bullet starts not alive, so its owner must set Alive to put it in play.
 */
using System.Drawing;

namespace TankGameMDX {
    public class Bullet {
		private PointF pfMyPosition;
		private float fMySpeed;
		private float fMyAngle;
		private bool isAlive;
		
		public Bullet(PointF p,float s,float a) {
		    pfMyPosition = p;
		    fMySpeed = s;
		    fMyAngle = a;
		    isAlive = false;
		}
		
		public bool Alive {
		    get { return(isAlive); }
		    set { isAlive = value; }
		}
		public PointF Position {
		    get { return(pfMyPosition); }
		    set { pfMyPosition = value; }
		}
		public float Speed {
		    get { return(fMySpeed); }
		    set { fMySpeed = value; }
		}
		public float Angle{
		    get { return(fMyAngle); }
		    set { fMyAngle = value; }
		}
    };
}
