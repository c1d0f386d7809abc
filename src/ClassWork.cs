namespace QUAVENOR
{
    /// <summary>
    /// Holds a back reference to the form. DoWork only checks that reference and does nothing else.
    /// </summary>
    public class ClassWork
    {
        public FFenmeTix myParent = null;

        public ClassWork() { } // end ClassWork
 
        ~ClassWork() { } // end ~ClassWork()
 
        public void DoWork()
        {
            if (myParent == null) { }
        } // end public void DoWork()
    } // end public class ClassWork
} // end namespace QUAVENOR
