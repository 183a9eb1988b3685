/*
 * Lists the entity kinds a record can carry, including start, point and end markers.
 */
namespace CADTransfer
{
	public enum CADEntityType { etTEXT, etLINE, etPOLYLINE, etLWPOLYLINE, etAECWALL, etAECWINDOW, etAECDOOR,
								etCIRCLE, etPOLYSTART, etPOLYPT, etPOLYEND, etARC, etELLIPSE, etMTEXT, etIMAGE,
								etBLOCKSTART, etBLOCKEND, etBLOCKINSERT, etLTSTART, etLTDASH, etLTEND}
}
