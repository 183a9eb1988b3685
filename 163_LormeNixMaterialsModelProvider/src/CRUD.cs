/*
 * Declares an enum naming the four insert, read, update and delete operations.
 */
namespace LormeNix.Materials.ModelProvider
{
    public enum CRUD { Insert, Read, Update, Delete }
}
