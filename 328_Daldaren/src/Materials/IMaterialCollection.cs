using System;
using System.Collections;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public Interface to MaterialCollection CLASS
	/// </summary>
	public interface IMaterialCollection : IList
	{
		/// <summary>
		/// Return Material using index through key value pair
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		IMaterial GetItem(int index);
		/// <summary>
		/// Indexer - look up by index
		/// </summary>
		IMaterial this [int index] 
		{
			get;
		}
		/// <summary>
		/// Does the collection contain a material instance.	(Does not check "rotated" status)
		/// </summary>
		bool Contains(IMaterial im);
		/// <summary>
		/// Does the collection contain the equivalent of an inventory material instance (calls next Contains method)
		/// </summary>
		bool Contains(IInventoryMaterial iim);
		/// <summary>
		/// Does the collection contain a material with guid and rotation
		/// </summary>
		/// <param name="im"></param>
		/// <param name="rotated"></param>
		/// <returns></returns>
		bool Contains(IMaterial im, bool rotated);
		/// <summary>
		///  Find a material instance 
		/// </summary>
		/// <param name="im"></param>
		/// <returns></returns>
		IMaterial Find(IMaterial im);
		/// <summary>
		/// Actually calls the Find(IMaterial im) 
		/// </summary>
		/// <param name="iim"></param>
		/// <returns></returns>
		IMaterial Find(Daldaren.Materials.IInventoryMaterial iim);
		/// <summary>
		/// Find material in the collection by guid (id) 
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		IMaterial Find(System.Guid id);
		/// <summary>
		/// Find material instance in the collection by guid and (current) rotation
		/// </summary>
		/// <param name="id"></param>
		/// <param name="isRotated"></param>
		/// <returns></returns>
		IMaterial Find(System.Guid id, bool isRotated);
		/// <summary>
		/// Adds Material instance to the collection.  
		/// </summary>
		/// <param name="im"></param>
		/// <returns></returns>
		int Add(IMaterial im);

		/// <summary>
		/// Removes Material instance from the collection
		/// Throws a null reference exception of the material instance don't exist
		/// </summary>
		/// <param name="im"></param>
		void Remove(IMaterial im);
		/// <summary>
		/// Removes Material instance from the collection
		/// Throws a null reference exception of the material instance don't exist
		/// </summary>
		/// <param name="im"></param>
		/// <param name="rotated"></param>
		void Remove(IMaterial im, bool rotated);
		/// <summary>
		/// Create a material instance from the collection inventory material
		/// </summary>
		/// <param name="material"></param>
		/// <param name="addRotated">Add a second instance which is the rotated version of the first instance </param>
		/// <returns></returns>
		IMaterial AddInstance (Daldaren.Materials.IInventoryMaterial material, bool addRotated);
		/// <summary>
		/// Create a material instance from the collection inventory material
		/// </summary>
		/// <param name="material"></param>
		/// <returns></returns>
		IMaterial AddInstance (Daldaren.Materials.IInventoryMaterial material);
		/// <summary>
		/// Create a material instance from an inventory material
		/// </summary>
		/// <param name="material"></param>
		/// <returns></returns>
		IMaterial CreateMaterialInstance (Daldaren.Materials.IInventoryMaterial material);


		/// <summary>
		/// This function searches the "active" collection of materials in the global cache for a material with the same ID as src.  
		/// In the event that a material is found, that object is returned.
		/// In the event that a match is NOT found, src is returned.
		/// </summary>
		/// <param name="src"></param>
		/// <returns></returns>
		IMaterial ReplaceWithCachedInstance(IMaterial src);

	}
}
