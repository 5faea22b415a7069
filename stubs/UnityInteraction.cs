// Stand-in for the Unity 3D drawing engine, a host engine that is not rebuilt here. It keeps the
// last drawing sent to it, answers a drawing request with one line per active member instead of
// rendered views, and writes the exchange file of dimension and camera data that the program reads.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class UnityInteraction
    {
        private SaveFileStructure _lastDrawing;

        /// <summary>
        /// What the last drawing request drew.
        /// </summary>
        public List<string> DrawingViews { get; } = new List<string>();

        /// <summary>
        /// A command such as NEW_DRAWING, which clears the drawing.
        /// </summary>
        public void SendDataToUnity(string command)
        {
            if (command == "NEW_DRAWING")
            {
                _lastDrawing = null;
                DrawingViews.Clear();
            }
        }

        public void SendDataToUnity(SaveFileStructure drawing)
        {
            _lastDrawing = drawing;
        }

        /// <summary>
        /// Writes the dimensions of the last drawing and its camera, which the engine never moves
        /// here; with nothing drawn, no exchange file is left.
        /// </summary>
        public void FlushUnityDimensions()
        {
            if (_lastDrawing == null)
            {
                File.Delete(ConstString.FILE_UNITY_DIMENSIONS);
                return;
            }
            XmlFile.Write(ConstString.FILE_UNITY_DIMENSIONS, new SaveFileStructure { DimensionData = Dimensions(), CameraData = _lastDrawing.CameraData }, true);
        }

        public void RequestDrawing()
        {
            DrawingViews.Clear();
            DrawingViews.AddRange(Dimensions());
        }

        private List<string> Dimensions()
        {
            return _lastDrawing == null ? new List<string>() : _lastDrawing.Members.Where(m => m.IsActive)
                .Select(m => m.MemberType + ": " + (m.Shape == null ? "no shape" : m.Shape.Name + ", depth " + m.Shape.Depth + " in.")).ToList();
        }
    }
}
