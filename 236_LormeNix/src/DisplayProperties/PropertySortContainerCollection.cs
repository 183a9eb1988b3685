/*
 * Reorders a property descriptor collection by category and per-property sort hints, computing the
 * result once in the constructor and exposing it through SortedProperties. SortProperties builds
 * one PropertySortContainer per sortable descriptor and sorts them, while GetSortedCategoryCount
 * ranks the distinct category sort numbers and UpdateSortedCategoryName prefixes category names
 * with tabs by that rank. A null input leaves SortedProperties null.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using LormeNix.Settings;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
	public class PropertySortContainerCollection
	{
		private PropertyDescriptorCollection sortedCollection;
		private ArrayList sortArray = new ArrayList();

		public PropertySortContainerCollection(PropertyDescriptorCollection pdc)
		{
			if (pdc != null)
			{
				SortProperties(pdc);
			}
		}
		public PropertyDescriptorCollection SortedProperties
		{
			get{return sortedCollection;}
		}
		private void SortProperties(PropertyDescriptorCollection pdc)
		{
			if (pdc != null)
			{
				PropertyDescriptor[] array = new PropertyDescriptor[pdc.Count];
				pdc.CopyTo(array, 0);
				List<int> sortNums = new List<int>();
				// sortNums comes back ascending and without duplicates; catCount is its length and
				// is the basis for the tab counts below.
				ushort catCount = GetSortedCategoryCount(sortNums, array);
				sortedCollection = new PropertyDescriptorCollection(null);
				sortArray.Clear();					
				for (int i=0; i<array.Length;i++)
				{
					PropertyDescriptor pd = array[i];
					bool touchedCategory = false;
					// Sorting applies to browsable descriptors, or to all of them when the global
					// SortNonBrowsableProperties setting is on.
					if((pd.IsBrowsable == true) || (PropertiesBase.SortNonBrowsableProperties == true))
					{
						int catSortNum = int.MaxValue;
						int sortNum = 0;
						bool seenSortNum = false;
						foreach(Attribute attrib in pd.Attributes)
						{
							Type type = attrib.GetType();
							if(type == typeof(SortHintAttribute))
							{
								sortNum = ((SortHintAttribute)(attrib)).SortNum;
								seenSortNum = true;
								if(touchedCategory)
									break;
							}
							else if (type == typeof(CategorySortHintAttribute))
							{
								CategorySortHintAttribute catAttrib = (CategorySortHintAttribute)attrib;
								// A number missing here, as for a hint with a null Category,
								// leaves the category name and catSortNum unchanged.
								int catIndex = sortNums.BinarySearch(catAttrib.SortNumber);
								if (catIndex >= 0)
								{
									// Lower sort numbers get more tabs: with category numbers 10,
									// 20 and 30, catCount is 3, so 10 gets 3 tabs, 20 gets 2 and
									// 30 gets 1.
									int whiteSpaces = (ushort)(catCount - (ushort)catIndex);
									catSortNum = catAttrib.SortNumber;
									var cpd = UpdateSortedCategoryName(pd, catAttrib, whiteSpaces);
									
									if(pd.GetType() == typeof(CompositePropertyDescriptor))
									{
										// An exact CompositePropertyDescriptor is rewrapped so the
										// renamed descriptor still targets the same component.
										pd = new CompositePropertyDescriptor(((CompositePropertyDescriptor)(object)pd).Component, cpd);
									}
									else
										pd = cpd;
								}
								//else do not update property category name
								touchedCategory = true;
								// Both hints have been found, so the remaining attributes need not
								// be read.
								if(seenSortNum)
									break;
							}
						}
						string category = pd.Category.Trim();
						// Without a category hint, named categories get int.MaxValue-1, just ahead
						// of Misc, which keeps int.MaxValue.
						if(!touchedCategory && (!category.Equals("Misc")))
							catSortNum = (int.MaxValue-1); 

						sortArray.Add(new PropertySortContainer(pd, catSortNum, sortNum));
					}
					else
					{
						// Unsorted descriptors land first, in input order, before any sorted one
						// is appended.
						sortedCollection.Add(pd);
					}
				}
				// Order follows the comparison PropertySortContainer implements.
				sortArray.Sort();
				foreach( PropertySortContainer sortContainer in sortArray)
				{
					sortedCollection.Add(sortContainer.Descriptor);				
				}
				sortArray.Clear();
			}
		}
		private ushort GetSortedCategoryCount(List<int> sortNums, PropertyDescriptor[] properties)
		{
			ushort count = 0;
			if(sortNums !=null)
			{
				sortNums.Clear();
				// Get unique SortNumbers.
				for(int i =0; i < properties.Length; i++)
				{	 
					// check if there is a CategorySortHintAttribute on each property.	
					CategorySortHintAttribute catAtt = properties[i].Attributes[typeof(CategorySortHintAttribute)] as CategorySortHintAttribute;
					if(catAtt!= null)
					{
						if(catAtt.Category!= null)
						{
							if(!sortNums.Contains(catAtt.SortNumber))
								sortNums.Add(catAtt.SortNumber);
						}
					}
				}
				count = (ushort)sortNums.Count;
				sortNums.Sort();
			}
			return count ;
		}
		private PropertyDescriptor UpdateSortedCategoryName(PropertyDescriptor property, CategorySortHintAttribute catSortAtt, int whiteSpaces)
		{
			string catName = catSortAtt.Category.TrimStart('\t');
			string updatedCatName = null;
			// A category sort number of ushort.MaxValue keeps the name without tab prefixes.
			if(catSortAtt.SortNumber != ushort.MaxValue)
			{
				for(int j = 0; j < whiteSpaces; j++)
				{
					updatedCatName += "\t";
				}
			}
			updatedCatName += catName;
			return DisplayPropertiesBase.CopyAndAddCategoryAttribute(property, updatedCatName);
		}
	}
}
