/*
 * Wraps an array of product tags. Callers can enumerate the tags, compare two collections in
 * order, serialize them as a count followed by each tag, and read or update a tag name by ID. The
 * default and list constructors start from an empty array rather than null, so Length checks and
 * loops work without null tests.
 */
using System;
using System.Collections.Generic;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
   [Serializable]
   [GuaranteedImmutable]
   public class ProductTags : IEnumerable<ProductTag>
   {
      ProductTag[] _productTagArray;

      internal ProductTags()
      {
         _productTagArray = new ProductTag[0];
      }
      internal ProductTags(ProductTag[] productTagArray)
      {
         _productTagArray = productTagArray;
      }
      internal ProductTags(List<ProductTag> productTagList)
      {
         if (productTagList == null || productTagList.Count == 0)
         {
            _productTagArray = new ProductTag[0];
            return;
         }
         _productTagArray = productTagList.ToArray();
      }

      /// <summary>
      /// Builds new ProductTag objects from each ID and name, so renaming a tag through the copy's
      /// indexer leaves the original collection's tags unchanged.
      /// </summary>
      internal ProductTags(ProductTags productTags)
      {
         int count = productTags._productTagArray.Length;
         _productTagArray = new ProductTag[count];
         for (int i = 0; i < count; i++)
         {
            _productTagArray[i] = new ProductTag(productTags._productTagArray[i].ID, productTags._productTagArray[i].Name);
         }
      }

      public ProductTags(PrimitiveTypeReader reader)
      {
         int arrayCount = reader.ReadInt32();
         _productTagArray = new ProductTag[arrayCount];
         for (int i = 0; i < arrayCount; i++)
         {
            _productTagArray[i] = new ProductTag(reader);
         }
      }

      public void Write(PrimitiveTypeWriter writer)
      {
         int arrayCount = _productTagArray.Length;
         writer.Write(arrayCount);
         for (int i = 0; i < arrayCount; i++)
         {
            _productTagArray[i].Write(writer);
         }
      }

      /// <summary>
      /// Compares position by position, so the same tags in a different order count as different. A
      /// null argument throws NullReferenceException.
      /// </summary>
      internal bool IsSame(ProductTags tags)
      {
         if (_productTagArray.Length != tags._productTagArray.Length)
         {
            return false;
         }
         for (int i = 0; i < _productTagArray.Length; i++)
         {
            if (!_productTagArray[i].IsSame(tags._productTagArray[i]))
            {
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// The getter returns the name of the first tag with the ID, or an empty string when none
      /// matches, so callers can't tell a missing tag from an empty name.
      /// </summary>
      internal string this[Guid id]
      {
         get
         {
            foreach (ProductTag productTag in _productTagArray)
            {
               if (productTag.ID == id)
               {
                  return productTag.Name;
               }
            }
            return string.Empty;
         }
         // Renames the first matching tag in place. When none matches, it builds an array one
         // longer, copies the old tags across and appends the new one; for example, three tags
         // become four, with the new tag at index 3.
         set
         {
            foreach (ProductTag productTag in _productTagArray)
            {
               if (productTag.ID == id)
               {
                  productTag.Name = value;
                  return;
               }
            }
            int count = _productTagArray.Length;
            ProductTag[] productTagArray = new ProductTag[count + 1];
            Array.Copy(_productTagArray, productTagArray, count);
            productTagArray[count] = new ProductTag(id, value);
            _productTagArray = productTagArray;
         }
      }

      public IEnumerator<ProductTag> GetEnumerator()
      {
         for (int i = 0; i < _productTagArray.Length; i++)
         {
            yield return _productTagArray[i];
         }
      }
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
