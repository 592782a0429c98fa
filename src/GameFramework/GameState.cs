/*
 * Abstract base for a named game state; subclasses supply its begin, update, GUI, end, suspend and
 * resume steps.
 */
namespace GameFramework
{
	public abstract class GameState
	{
		public GameState(string name) { this.name = name; }
		
		public abstract void begin();
		public abstract void update();
		public abstract void onGUI();
		public abstract void end();

		public abstract void suspend();
		public abstract void resume();
		

		public string name { get; private set; }
	}
}
