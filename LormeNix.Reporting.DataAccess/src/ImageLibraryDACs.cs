using System;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using static LormeNix.Reporting.DataAccess.Procedure;

namespace LormeNix.Reporting.DataAccess.ImageLibrary
{
    public class SharedImageDAC : ReportingEntityDAC<SharedImage>
    {
        /// <summary>No other image has the name (the image itself aside).</summary>
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_SharedImageNameUnique]", Text("@Name", name), Id("@Id", id));
        }

        /// <summary>Loads the bytes of an image kept in the database into it.</summary>
        public void GetImageBytes(SharedImage image)
        {
            image.ImageBytes = QueryValue<byte[]>(DataContext, "[dbo].[Get_SharedImageBytes]", Id("@Id", image.Id));
        }
    }

    public class SharedImageCategoryDAC : ReportingEntityDAC<SharedImageCategory>
    {
        public bool IsNameUnique(string name, Guid id)
        {
            return QueryValue<bool>(DataContext, "[dbo].[Check_SharedImageCategoryNameUnique]", Text("@Name", name), Id("@Id", id));
        }

        public int CountChildCategories(Guid id)
        {
            return QueryValue<int>(DataContext, "[dbo].[Count_SharedImageCategoryChildren]", Id("@Id", id));
        }

        public int CountImagesInCategory(Guid id)
        {
            return QueryValue<int>(DataContext, "[dbo].[Count_SharedImagesInCategory]", Id("@Id", id));
        }

        public SharedImageCategory GetRootCategory()
        {
            return QueryEntities("[dbo].[Get_SharedImageRootCategory]").FirstOrDefault();
        }
    }
}
