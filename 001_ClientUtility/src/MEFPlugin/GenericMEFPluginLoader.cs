using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;

namespace MEFPlugin
{
    /// <summary>
    /// Finds every export of T in the assemblies of one folder.
    /// </summary>
    public class GenericMEFPluginLoader<T>
    {
        private readonly CompositionContainer _Container;

        public GenericMEFPluginLoader(string path)
        {
            _Container = new CompositionContainer(new DirectoryCatalog(path));
            Plugins = _Container.GetExportedValues<T>();
        }

        public IEnumerable<T> Plugins { get; private set; }
    }
}
