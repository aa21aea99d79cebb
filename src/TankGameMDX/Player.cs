/*
 * Keeps a player's name, health, colour, tank and controller as plain data; the constructors
 * differ only in which of name, colour and tank they supply, with defaults "anon", white and no
 * tank.
 */
using TankGameMDX.TankControllers;

namespace TankGameMDX {
    public class Player {
		private string sMyName;
		private int iMyHealth;
		private Tank tMyTank;
		private bool bIsAlive;
		private System.Drawing.Color cMyColor;
		private TankController tMyTankController;
		
		public Player() {
		    Init("anon",100,System.Drawing.Color.White,null);
		}
		
		public Player(string n) {
		    Init(n,100,System.Drawing.Color.White,null);
		}
		
		public Player(string n,System.Drawing.Color c) {
		    Init(n,100,c,null);
		}
		
		public Player(string n,System.Drawing.Color c,Tank t) {
		    Init(n,100,c,t);
		}
		
		/// <summary>
		/// Health always starts at 100; Alive starts false and Controller null because Init sets
		/// neither, so callers assign them.
		/// </summary>
		private void Init(string n,int h,System.Drawing.Color c,Tank t) {
		    sMyName = n;
		    iMyHealth = h;
		    cMyColor = c;
		    tMyTank = t;
		}
		
		public string Name {
		    get { return(sMyName); }
		    set { sMyName = value; }
		}
		public int Health {
		    get { return(iMyHealth); }
		    set { iMyHealth = value; }
		}
		
		public System.Drawing.Color Color {
		    get { return (cMyColor); }
		    set { cMyColor = value; }
		}
		public bool Alive {
		    get { return(bIsAlive); }
		    set { bIsAlive = value; }
		}
		
		public TankController Controller {
		    get { return (tMyTankController); }
		    set { tMyTankController = value; }
		}
		
		public Tank GetTank() {
		    return(tMyTank);
		}
		public void SetTank(Tank t) {
		    tMyTank = t;
		}
    }
}
