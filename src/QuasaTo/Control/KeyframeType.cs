/*
 * Kinds of keyframe, with None as the zero default.
 */
namespace QuasaTo.Control {
	public enum KeyframeType {
		None = 0,
		Animation = 1,
		Delay = 2,
		Callback = 3
	}
}
