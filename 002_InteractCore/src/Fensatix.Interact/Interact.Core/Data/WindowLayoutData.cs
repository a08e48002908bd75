/*
 * Records a window's position, size, maximized state and whether the user hid it, all as XML
 * attributes under the type name WindowLayout. It also compares two such records value by value.
 * The setters do no checking, so zero or negative sizes pass through unchanged.
 */
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    [XmlType(TypeName = "WindowLayout")]
    public class WindowLayoutData
    {
        /// <summary>
        /// Coordinates are long while Width and Height are int, so the two pairs hold different
        /// ranges.
        /// </summary>
        long _x;
        long _y;

        int _width;
        int _height;

        bool _maximized;
        bool _hiddenByUser;

        /// <summary>
        /// XmlSerializer creates the object through this constructor and then sets the attributes,
        /// so any attribute left out stays zero or false.
        /// </summary>
        public WindowLayoutData()
        {
        }

        [XmlAttribute]
        public long X
        {
            get
            {
                return _x;
            }

            set
            {
                _x = value;
            }
        }

        [XmlAttribute]
        public long Y
        {
            get
            {
                return _y;
            }

            set
            {
                _y = value;
            }
        }

        [XmlAttribute]
        public int Width
        {
            get
            {
                return _width;
            }

            set
            {
                _width = value;
            }
        }

        [XmlAttribute]
        public int Height
        {
            get
            {
                return _height;
            }

            set
            {
                _height = value;
            }
        }

        [XmlAttribute]
        public bool Maximized
        {
            get
            {
                return _maximized;
            }

            set
            {
                _maximized = value;
            }
        }

        [XmlAttribute]
        public bool HiddenByUser
        {
            get
            {
				return _hiddenByUser;
            }

            set
            {
				_hiddenByUser = value;
            }
        }

        /// <summary>
        /// Returns true only when all six properties match, and dereferences other without a null
        /// check. For example, two layouts at (10, 20) sized 800x600 that differ only in Maximized
        /// return false.
        /// </summary>
        public bool AreEqual(WindowLayoutData other)
        {
            if (other.X == X && other.Y == Y && other.Width == Width && other.Height == Height && other.Maximized == Maximized && other.HiddenByUser == HiddenByUser)
            {
                return true;
            }
            return false;
        }
    }
}
