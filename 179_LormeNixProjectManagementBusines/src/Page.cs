namespace LormeNix.ProjectManagement.BusinessEntities
{
    // Part 182's import/export service names this page by alias and uses none of its members yet.
    public class Page
    {
    }
}
