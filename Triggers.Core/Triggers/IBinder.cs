namespace AutoMate.Triggers {

    #region IBinder interface...
    /// <summary>
    /// Holds the field values of one trigger construct. Binders are the host's classes; the
    /// editors also need them to be ICloneable, so that they work on a copy.
    /// </summary>
    public interface IBinder {

        /// <summary>
        /// Copies this binder's values into the given binder.
        /// </summary>
        /// <param name="binder">The binder to copy into.</param>
        void CopyTo(IBinder binder);
    }
    #endregion
}
