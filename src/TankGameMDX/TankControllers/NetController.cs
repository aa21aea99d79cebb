/*
 * Moves a tank only by values pushed in from outside: Update does nothing, and each setter writes
 * one value straight onto the tank, so the caller decides when state changes.
 */
namespace TankGameMDX.TankControllers {
    public class NetController : TankController {
		
		private Tank tMyTank;
        private string sMyName;
		
		public NetController(Tank t, string n) {
		    tMyTank = t;
            sMyName = n;
		}
		
		public void Update() {
		}

        public string GetName() {
            return sMyName;
        }
		
		public void SetPosition(System.Drawing.PointF pos) {
		    tMyTank.Position = pos;
		}
		
		public void SetAngle(float ang) {
		    tMyTank.Angle = ang;
		}
		
		public void SetSpeed(float spd) {
		    tMyTank.Speed = spd;
		}
		
		public void SetAngularVelocity(float ang) {
		    tMyTank.AngularVelocity = ang;
		}
    }
}
