// Stand-in for NGUI's EventDelegate: a callback kept in a list and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate del in list) if (del.mCallback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	// Runs over a copy, so a callback may change the list.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}
