namespace Assets.Scripts.Components.UI
{
    /// <summary>
    /// Each live instance adds one to Compteur until it is disposed or finalized.
    /// </summary>
    public class LoadingItem : System.IDisposable
    {
        private bool _disposed;

        //In order to synchronize the different ItemGrid of DataLoader,
        //must declare in a static field the total numbers of items
        public static int Compteur { get; private set; }
        private static readonly object _lock = new object(); //To allow synchronization


        /// <summary>
        /// Incremente Compteur and refresh LoadingSingleton component
        /// </summary>
        public LoadingItem()
        {
            lock (_lock)
            {
                Compteur++;
            }
            LoadingSingleton.Instance.Refresh();
        }

        //Pour utiliser avec using
        public void Dispose()
        {
            lock (_lock) //Allow synchronization
            {
                // The finalizer also calls Dispose, so this flag stops an item that was already
                // disposed from decrementing Compteur a second time.
                if (_disposed) return;
                _disposed = true;
                Compteur--;
                LoadingSingleton.Instance.Refresh();
            }
        }


        /// <summary>
        /// Destructor to make sure that Compteur is decrement
        /// </summary>
        ~LoadingItem()
        {
            Dispose();
        }
    }
}
