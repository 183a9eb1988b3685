namespace Daldaren.ServiceInterfaces.JobStorage
{
    /// <summary>
    /// The categories a job file keeps, each as zip entries whose names begin with the category's
    /// identifier (the structure job reader, part 296, picks entries out by it).
    /// </summary>
    public static class JobStorageSettings
    {
        public enum Category
        {
            Job,
            JobDefaults,
            Trusses,
            TrussDesignsResults,
            Annotations,
            Images,
            ImageList,
            PrimitiveData,
            UserEngineeringSettings,
            OptimizedBcc,
            SapphireModel,
        }

        /// <summary>
        /// The name a category's zip entries begin with. A further entry of a category carries a
        /// suffix that begins with no letter, so one identifier that begins another still tells
        /// the two apart.
        /// </summary>
        public static string GetCategoryIdentifier(Category category)
        {
            return category.ToString();
        }
    }
}
