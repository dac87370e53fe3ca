// Stand-in for the analytics plug-in: hits queue on the tracker that was selected, and dispatch()
// prints each queued hit of that tracker on one line.
using System.Collections.Generic;
using UnityEngine;

public class EasyAnalytics
{
	public static readonly EasyAnalytics Instance = new EasyAnalytics();
	readonly Dictionary<string, List<string>> queues = new Dictionary<string, List<string>>();
	string tracker;

	public void setDispatchPeriod(int period) { }

	public void trackerWithTrackingId(string trackingId)
	{
		tracker = trackingId;
		if (!queues.ContainsKey(tracker))
			queues[tracker] = new List<string>();
	}

	public void sendView(string page) { queues[tracker].Add("view " + page); }
	public void sendEventWith(string category, string action, string label, int value) { queues[tracker].Add("event " + category + " " + action + " " + label + " " + value); }
	public void setCustomDimension(int index, string value) { queues[tracker].Add("dimension " + index + " " + value); }

	public void dispatch()
	{
		foreach (string hit in queues[tracker])
			Engine.Out.WriteLine("analytics " + tracker + " " + hit);
		queues[tracker].Clear();
	}
}
