// Stand-in for Unity's Screen: a size the host sets with SetResolution (1280x720 until then) and a dpi
// (0 = unknown, as Unity reports for an untested device) that the host may set.
namespace UnityEngine
{
	public static class Screen
	{
		static int m_Width = 1280;
		static int m_Height = 720;

		public static int width { get { return m_Width; } }
		public static int height { get { return m_Height; } }
		public static float dpi { get; set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			m_Width = width;
			m_Height = height;
		}
	}
}
