/*
 * Names one deflection test and links it to a DeflectionParameter set, a test number and an
 * optional edit group; the constructor stores each argument as given.
 */
namespace LormeNix.Serialization.Truss;
public sealed class DeflectionInfo
{
     public string? TestTitle { get; set; }
     public DeflectionParameter? DeflectionParameter { get; set; }
     public int? PNDeflTest { get; set;}
     public EditGroupLoadType? EditGroup { get; set; }
     public DeflectionInfo() { }
    public DeflectionInfo(string testTitle, DeflectionParameter deflectionParameter, int? pNDeflTest, EditGroupLoadType? editGroup)
    {
        TestTitle = testTitle;
        DeflectionParameter = deflectionParameter;
        PNDeflTest = pNDeflTest;
        EditGroup = editGroup;
    }
}
