namespace LormeNix.Serialization.Truss.Versioning
{
    /// <summary>
    /// Version class for legacy optimization files - records the Innovator version that introduced a change in serialization data.
    /// </summary>
    /// <remarks>
    /// Before update, review any group serialized in the class that is dependent on the version.
    ///
    /// Add your change below to the Changes record for the version being created and specify how you are supporting the transition either by flagging the version in the
    /// deserialization or throwing an exception.
    ///
    /// If you have any questions or need help explaining da proper method to do so, look at the code comment block at the top of
    /// Innovator/software/optimization/parse/reader_legacy_singletons.cpp all the way at the bottom. It is properly annotated, hopefully.
    /// </remarks>
    public enum TrussDataVersion
    {
        /// <summary>Use when loading truss system data -- automatically uses current version.</summary>
        /// <remarks>Zero is "current", but will be specified per-project in later iterations. This switch will eventually go away
        /// as we introduce separate variable setting for each new feature. For now, there is only the default, 26.2 and all files going forward after are extended class
        /// and/or written in XML (it regards backward compatibility IF XML support past _this_ iteration).</remarks>
        Current = 0,

        // Below are a list of "Changes" from each Innovator iteration since 26.2 (the first iteration of monolithic solution with 2015 libraries):
        //
        // For the first, 26.2, there was no previous version nor any logic to specify such an event.
        // Support is only documentation and if you are backward compatibility breaking you should time, appropriately, to be done with the Phase Three of transitioning so a new
        // iteration can do the removal of algorithms no longer supporting previously generated project data or documentation on how to migrate to supported versions.
        //

        /// <summary>Initial version specified for legacy file support (haywire "less is more" concept).</summary>
        // 26.2 started new version base for legacy files - NO PRIOR SUPPORT BEFORE THIS.
        // written pre 5/22/2015 after update 21.0-Dev-150
        // regression testing shows that legacy files up were incompatible with most files -- this was our last update I was able to load.
        // written post 5/22/2015 after update 21.0-Dev-151
        // ditto for anything before -- no older one exists...
        V26_2_0 = Current,
    }
}
