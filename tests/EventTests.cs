/*
 * Checks the event channel: SingleBehaviour<EventManager>.instance keeps one manager until
 * Host.Reset, DispatchEvent parses eventName and eventParam from JSON and calls the handlers
 * registered under that name, and GetParamValue converts a parameter to its default's type or
 * gives the default.
 */
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The rules of the event channel that every job of the phone goes through.
public class EventTests
{
	public EventTests()
	{
		Host.Reset();
	}

	[Fact]
	public void TheEventListStartsWithTheKeysReadBeforeTheScriptsAddTheirs()
	{
		EventManager events = SingleBehaviour<EventManager>.instance;
		Assert.Same(events, SingleBehaviour<EventManager>.instance);
		Assert.Equal(new string[] { "double_touch", "location", "swipe", "touch_end", "touch_start" }, events.EVENT_LIST.Keys.OrderBy(k => k));
		Assert.Equal("touch_double", events.EVENT_LIST["double_touch"]);
		Host.Reset();
		Assert.NotSame(events, SingleBehaviour<EventManager>.instance);
	}

	[Fact]
	public void DispatchCallsEveryHandlerOfTheNameAndNoOther()
	{
		EventManager events = SingleBehaviour<EventManager>.instance;
		List<object> seen = new List<object>();
		events.RegisterHandler("touch_double", e => seen.Add(e.GetParamValue("x", 0f)));
		events.RegisterHandler("touch_double", e => seen.Add(e.GetParamValue("y", "none")));
		events.RegisterHandler("cat_stand", e => seen.Add(e.GetParamValue("x", 7)));
		// Both touch_double handlers are expected to run in the order they were registered: x
		// asked for as float gives -9.92659f, and y asked for as string gives the number's text.
		events.DispatchEvent("{\"eventName\":\"touch_double\",\"eventParam\":{\"y\":-0.2889847,\"x\":-9.92659}}}");
		// cat_stand has no eventParam, so its handler gets the default 7; the nobody event has no
		// handler and adds nothing to seen.
		events.DispatchEvent("{\"eventName\":\"cat_stand\"}");
		events.DispatchEvent("{\"eventName\":\"nobody\",\"eventParam\":{\"x\":1}}");
		Assert.Equal(new object[] { -9.92659f, "-0.2889847", 7 }, seen);
	}

	[Fact]
	public void ParametersConvertToTheTypeAskedForOrGiveTheDefault()
	{
		EventBase e = new EventBase("location", (Dictionary<string, object>)JsonReader.Deserialize(
			"{\"State\":2,\"lat\":51.5,\"text\":\"40.5\",\"none\":null,\"list\":[1],\"word\":\"up\"}", typeof(Dictionary<string, object>)));
		Assert.Equal(2, e.GetParamValue("State", 0));
		Assert.Equal(51.5, e.GetParamValue("lat", 0.0));
		Assert.Equal("51.5", e.GetParamValue("lat", ""));
		Assert.Equal(40.5f, e.GetParamValue("text", 0f));
		// A list and a non-numeric word cannot become int, so both give the default -1.
		Assert.Equal(-1, e.GetParamValue("list", -1));
		Assert.Equal(-1, e.GetParamValue("word", -1));
		string value;
		// A null value counts as absent, the same as a missing key.
		Assert.False(e.TryGetParamValue("none", out value));
		Assert.False(e.TryGetParamValue("missing", out value));
		Assert.True(e.TryGetParamValue("word", out value));
		Assert.Equal("up", value);
	}
}
