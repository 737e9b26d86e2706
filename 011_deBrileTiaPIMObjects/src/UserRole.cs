namespace de.BrileTia.PIM.Objects
{
    /// <summary>
    /// Roles of a user; AccessTo lists the roles whose access a role includes.
    /// </summary>
    public enum UserRole
    {
        None = 0,
        TestUser = 1,
        ReadOnlyUser = 2,
        [AccessTo(ReadOnlyUser, TestUser)]
        ReadWriteUser = 3,
        [AccessTo(ReadWriteUser, ReadOnlyUser, TestUser)]
        Editor = 4
    }
}
