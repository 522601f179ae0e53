// Stand-in for the Translucent Image package: an Image and its blur source as plain components, nothing is blurred.
using UnityEngine;
using UnityEngine.UI;

namespace LeTai.Asset.TranslucentImage
{
	public class TranslucentImage : Image
	{
	}

	public class TranslucentImageSource : Behaviour
	{
	}
}
