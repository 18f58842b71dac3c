// Stand-in for NGUI's EventDelegate: a callback kept in a list (onClick, onFinished, onChange ...); one-shot ones are dropped once run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null)
			return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
			return mCallback == null;
		if (obj is Callback)
			return (Callback)obj == mCallback;
		EventDelegate other = obj as EventDelegate;
		return other != null && other.mCallback == mCallback;
	}

	public override int GetHashCode()
	{
		return mCallback != null ? mCallback.GetHashCode() : 0;
	}

	// Runs every delegate of the list (a copy, so callbacks may change the list) and removes the one-shot ones.
	static public void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			EventDelegate del = copy[i];
			if (del == null)
				continue;
			del.Execute();
			if (del.oneShot)
				list.Remove(del);
		}
	}

	static public EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	static public EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return null;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback))
				return list[i];
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	static public void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null)
			return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(ev))
				return;
		list.Add(ev);
	}
}
