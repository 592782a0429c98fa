using UnityEngine;
using System.Collections.Generic;

namespace GameFramework
{
	/// <summary>
	/// The application object: owns the message service, the GUI manager and a stack of game
	/// states. The top of the stack is the current state.
	/// </summary>
	public class GameApplication : MonoBehaviour
	{
		protected static GameApplication _instance;

		public GUIManager guiManager { get; private set; }
		public IMessageService messageService { get; private set; } = new MessageService();

		Dictionary<string, GameState> m_GameStates = new Dictionary<string, GameState>();
		List<GameState> m_StateStack = new List<GameState>();
		bool m_bInitialized = false;

		// The application lives across scene loads; the states load the scenes.
		protected virtual void Awake()
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			guiManager = GUIManager.instance;
		}

		protected virtual void Start()
		{
			if (m_bInitialized) return;
			m_bInitialized = true;
			initialize();
		}

		protected virtual void initialize()
		{
		}

		public virtual void Update()
		{
			messageService.Update();

			GameState state = GetCurrentGameState();
			if (state != null)
			{
				state.update();
			}

			guiManager.Update();
			guiManager.ForceUpdate();
		}

		public virtual void OnGUI()
		{
			GameState state = GetCurrentGameState();
			if (state != null)
			{
				state.onGUI();
			}

			guiManager.OnGUI();
		}

		protected virtual void OnApplicationPause(bool paused)
		{
			GameState state = GetCurrentGameState();
			if (state == null) return;

			if (paused)
			{
				state.suspend();
			}
			else
			{
				state.resume();
			}
		}

		public void AddGameState(GameState state)
		{
			if (m_GameStates.ContainsKey(state.name))
			{
				Debug.LogWarning("GameState already added:" + state.name);
				return;
			}
			m_GameStates.Add(state.name, state);
		}

		public GameState GetGameStateByName(string name)
		{
			GameState state;
			m_GameStates.TryGetValue(name, out state);
			return state;
		}

		public GameState GetCurrentGameState()
		{
			if (m_StateStack.Count == 0) return null;
			return m_StateStack[m_StateStack.Count - 1];
		}

		/// <summary>
		/// Ends the current state and begins the named one in its place.
		/// </summary>
		public void ChangeState(string name)
		{
			GameState next = GetGameStateByName(name);
			if (next == null)
			{
				Debug.LogError("GameState not found:" + name);
				return;
			}

			GameState current = GetCurrentGameState();
			if (current != null)
			{
				m_StateStack.RemoveAt(m_StateStack.Count - 1);
				current.end();
			}

			m_StateStack.Add(next);
			next.begin();
		}

		/// <summary>
		/// Ends the current state; the one below it, if any, resumes.
		/// </summary>
		public void PopState()
		{
			GameState current = GetCurrentGameState();
			if (current == null) return;

			m_StateStack.RemoveAt(m_StateStack.Count - 1);
			current.end();

			GameState below = GetCurrentGameState();
			if (below != null)
			{
				below.resume();
			}
		}
	}
}
