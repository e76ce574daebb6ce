/*
 * Holds a thumbnail string and a url string as settable properties.
 */
using UnityEngine;

public class ThumbnailData {
	public ThumbnailData() {}
	public string thumbnail { get; set; }
	public string url { get; set; }
}
