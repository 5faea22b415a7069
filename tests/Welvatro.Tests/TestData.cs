using System;
using System.Collections.ObjectModel;
using System.IO;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

// The tests share the program's static state (installed materials, batch flags), so they run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welvatro.Tests
{
    /// <summary>
    /// Connections and folders that the tests build on.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// A new folder of its own for each test.
        /// </summary>
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "welvatro-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A beam to column connection whose beam carries its shear by a clip angle, bolted on
        /// both sides.
        /// </summary>
        public static ProjectConnection BeamConnection(string name, ESteelCode steelCode, EShearCarriedBy shear)
        {
            ProjectConnection connection = new ProjectConnection { Name = name, SteelCode = steelCode, ConnectionType = EJointConfiguration.BeamToColumn };
            connection.DetailDataDict[EMemberType.Beam].IsActive = true;
            connection.DetailDataDict[EMemberType.Beam].ShearConnection = shear;
            return connection;
        }

        public static CommonData DataWith(params ProjectConnection[] connections)
        {
            CommonData data = new CommonData(false);
            data.ProjectFileStructure.ConnectionList = new ObservableCollection<ProjectConnection>(connections);
            return data;
        }
    }
}
