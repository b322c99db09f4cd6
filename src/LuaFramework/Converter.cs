/*
 * Converts numeric values between the host's byte order and big-endian or little-endian order.
 * Each public method checks BitConverter.IsLittleEndian and either returns the value unchanged or
 * hands it to a private swapByteOrder overload. The integer swaps use masks and shifts, while
 * doubles, and floats inline, have the bytes from BitConverter.GetBytes reversed. A swap is its
 * own inverse, so calling the same method twice gives back the original value, and one call serves
 * both directions.
 */
using System;
using System.Text;

namespace LuaFramework {
    public class Converter {
        public Converter() {
        }

        /// <summary>
        /// Example: on a little-endian host 0x12345678 comes back as 0x78563412; on a big-endian
        /// host it is returned as is.
        /// </summary>
        public static Int32 GetBigEndian(Int32 value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static UInt16 GetBigEndian(UInt16 value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static UInt32 GetBigEndian(UInt32 value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static Int64 GetBigEndian(Int64 value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static Double GetBigEndian(Double value) {
            if (BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        /// <summary>
        /// Floats are swapped inline by reversing their four bytes, the same way swapByteOrder
        /// treats doubles.
        /// </summary>
        public static float GetBigEndian(float value)
        {
            if (BitConverter.IsLittleEndian)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes, 0, bytes.Length);
                return BitConverter.ToSingle(bytes, 0);
            }
            return value;
        }

        /// <summary>
        /// Mirror of GetBigEndian: the value is returned untouched on a little-endian host and
        /// swapped only on a big-endian one.
        /// </summary>
        public static Int32 GetLittleEndian(Int32 value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static UInt32 GetLittleEndian(UInt32 value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        public static UInt16 GetLittleEndian(UInt16 value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }


        public static Double GetLittleEndian(Double value) {
            if (BitConverter.IsLittleEndian) {
                return value;
            }
            return swapByteOrder(value);
        }

        static private Int32 swapByteOrder(Int32 value) {
            // Right shifts of a negative value bring in sign bits, which each mask removes; for
            // example -2 (0xFFFFFFFE) becomes 0xFEFFFFFF, which is -16777217.
            return (Int32)(((0xFF & (value >> 24)))
            | ((0xFF00 & (value >> 8)))
            | ((0xFF0000 & (value << 8)))
            | ((0xFF000000 & ((uint)value << 24))));
        }

        static private Int64 swapByteOrder(Int64 value) {
            // Shifting an unsigned copy makes the right shifts logical, so no sign bits spread
            // into the result.
            UInt64 uvalue = (UInt64)value;
            UInt64 ret = ((0xFF00000000000000 & (uvalue << 56))
 | (0xFF000000000000 & (uvalue << 40))
 | (0xFF0000000000 & (uvalue << 24))
 | (0xFF00000000 & (uvalue << 8))
 | (0xFF000000 & (uvalue >> 8))
 | (0xFF0000 & (uvalue >> 24))
 | (0xFF00 & (uvalue >> 40))
 | (0xFF & (uvalue >> 56)));

            return (Int64)ret;
        }

        static private UInt16 swapByteOrder(UInt16 value) {
            // Example: 0x1234 becomes 0x3412.
            return (UInt16)((0xFF & (value >> 8)) | (0xFF00 & (value << 8)));
        }

        static private UInt32 swapByteOrder(UInt32 value) {
            return ((0xFF000000 & (value << 24))
 | (0xFF0000 & (value << 8))
 | (0xFF00 & (value >> 8))
 | (0xFF & (value >> 24)));
        }

        static private Double swapByteOrder(Double value) {
            // Shift operators don't apply to floating-point values, so the eight bytes are
            // reversed as an array instead.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes, 0, bytes.Length);
            return BitConverter.ToDouble(bytes, 0);
        }
    }
}
