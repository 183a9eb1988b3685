/*
 * Internal keys for effect state parameters, numbered in blocks of ten so the parameters of one
 * effect share a tens digit.
 */
namespace LormeNix.Utilities.Renderer
{
	internal enum EffectStateParam
	{
		DepthBias_Amount		        = 10,
		DepthBias_SlopeScale	        = 11,

		/// <summary>
		/// The plane keys 21 to 26 follow the order of the ClipPlanes flags, Left through Back.
		/// </summary>
		ClipVolume_Planes		        = 20,
		ClipVolume_Left			        = 21,
		ClipVolume_Right		        = 22,
		ClipVolume_Bottom		        = 23,
		ClipVolume_Top			        = 24,
        ClipVolume_Front                = 25,
		ClipVolume_Back			        = 26,

		Anaglyph_ColorChannelLeft       = 30,
        Anaglyph_ColorChannelRight      = 31,
        Anaglyph_ViewMatrixLeft         = 32,
        Anaglyph_ViewMatrixRight        = 33,

		Fog_Color				        = 40,
		Fog_Start				        = 41,
		Fog_End					        = 42,
		Fog_Density				        = 43,
	}
}
