/*
 * Reads and writes a binary file in the user's Personal folder as a sequence of typed values.
 * BeginRead or BeginWrite opens the stream and handles a header made of a format GUID followed by
 * a version Int32. The caller then reads values in exactly the order they were written, and
 * EndReadWrite closes the stream and returns to None. Numbers use BitConverter's machine byte
 * order, and strings and blobs carry an Int32 byte-length prefix. Every read or write throws
 * unless the matching mode is active.
 */
using System;
using System.IO;
using System.Text;

namespace SolviZa.ZucchiniTablet
{
    class CFileReadWrite : IDisposable
    {
        public TFileReadWriteState State
        {
            get
            {
                return _State;
            }
        }

        /// <summary>
        /// Header version values. BeginWrite stamps Latest, and BeginRead rejects anything below
        /// OldestSupported.
        /// </summary>
        enum TFormatVersion
        {
            Ver_1000 = 1000,
            Latest = Ver_1000,
            OldestSupported = Ver_1000,
        };

        TFileReadWriteState _State;

        string FilePath;
        FileStream FileStream;

        /// <summary>
        /// Marks files written by this class. BeginRead throws if the GUID at the start of the file
        /// differs.
        /// </summary>
        static readonly Guid FORMAT_ID = new Guid("2DD2B6B9-672E-4AA8-AF52-5F0E382532EB");
        /// <summary>
        /// Byte length of a GUID, taken from a fresh one's byte array. ReadGuid sizes its buffer
        /// with it.
        /// </summary>
        static readonly int SIZEOF_GUID = Guid.NewGuid().ToByteArray().Length;

        public CFileReadWrite(string fileName)
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            FilePath = Path.Combine(appDataPath, fileName);
        }

        public void Dispose()
        {
            Utilities.SafeDispose(ref FileStream);
        }

        /// <summary>
        /// returns false if file does not exist
        /// </summary>
        public bool BeginRead()
        {
            // Only one session may run at a time, so EndReadWrite must come before the next
            // BeginRead or BeginWrite.
            if (State != TFileReadWriteState.None)
            {
                throw new Exception("Cannot begin reading while : " + State.ToString());
            }

            // Returns false without changing State, so the object is still free for BeginWrite.
            if (!File.Exists(FilePath))
            {
                return false; // cannot read, it doesn't exist
            }

            // State is set before the header is read because ReadBytes requires Reading. If a
            // header check then throws, EndReadWrite is still needed to close the stream and
            // return to None.
            _State = TFileReadWriteState.Reading;
            FileStream = new FileStream(FilePath, FileMode.Open);
            // read the format marker 
            Guid formatIdToCheck = ReadGuid();
            if (formatIdToCheck != FORMAT_ID)
            {
                throw new Exception("Invalid file format!");
            }

            // Only versions older than OldestSupported are rejected; any newer value passes.
            TFormatVersion formatVersionToCheck = (TFormatVersion) ReadInt();
            BaptizeFormat(formatVersionToCheck);

            return true;
        }

        /// <summary>
        /// Throws for versions below OldestSupported. For any other value it returns with no
        /// effect.
        /// </summary>
        void BaptizeFormat(TFormatVersion readFormatVersion)
        {
            if (readFormatVersion < TFormatVersion.OldestSupported)
            {
                throw new Exception("File format no longer supported.");
            }

            // current format read
        }

        public void BeginWrite()
        {
            if (State != TFileReadWriteState.None)
            {
                throw new Exception("Cannot begin writting while: " + State.ToString());
            }

            // Set before writing the header, because WriteBytes requires Writing.
            _State = TFileReadWriteState.Writing;
            // Create truncates, so a shorter save leaves none of the old file behind.
            FileStream = new FileStream(FilePath, FileMode.Create);
            // write the format so it can be verified at reading
            WriteGuid(FORMAT_ID);
            // Header complete: the GUID bytes, then the version as an Int32. Caller values follow.
            WriteInt((int) TFormatVersion.Latest);
        }

        /// <summary>
        /// Works in any state and always returns to None, which allows the next Begin call.
        /// </summary>
        public void EndReadWrite()
        {
            Utilities.SafeDispose(ref FileStream);
            _State = TFileReadWriteState.None;
        }

        void ReadBytes(byte[] buffer)
        {
            if (State != TFileReadWriteState.Reading)
            {
                throw new Exception("Cannot read bytes while in file state: " + State.ToString());
            }
            // A file that ends before the buffer is full throws EndOfStreamException.
            FileStream.ReadExactly(buffer, 0, buffer.Length);
        }

        void WriteBytes(byte[] value)
        {
            if (State != TFileReadWriteState.Writing)
            {
                throw new Exception("Cannot write bytes while in file state: " + State.ToString());
            }
            FileStream.Write(value, 0, value.Length);
        }

        /// <summary>
        /// Four bytes, in the byte order WriteInt produced on the same machine architecture.
        /// </summary>
        public int ReadInt()
        {
            byte[] buffer = new byte[sizeof(Int32)];
            ReadBytes(buffer);
            return BitConverter.ToInt32(buffer, 0);
        }

        public void WriteInt(int value)
        {
            byte[] writeBuffer = BitConverter.GetBytes(value);
            WriteBytes(writeBuffer);
        }

        public double ReadDouble()
        {
            byte[] buffer = new byte[sizeof(Double)];
            ReadBytes(buffer);
            return BitConverter.ToDouble(buffer, 0);
        }

        public void WriteDouble(double value)
        {
            byte[] writeBuffer = BitConverter.GetBytes(value);
            WriteBytes(writeBuffer);
        }

        /// <summary>
        /// One byte. BitConverter.ToBoolean treats any nonzero byte as true.
        /// </summary>
        public bool ReadBool()
        {
            byte[] buffer = new byte[1];
            ReadBytes(buffer);
            return BitConverter.ToBoolean(buffer, 0);
        }

        public void WriteBool(bool value)
        {
            byte[] writeBuffer = BitConverter.GetBytes(value);
            WriteBytes(writeBuffer);
        }

        /// <summary>
        /// Example: "Hi" in UTF-16 little-endian is 4 bytes, stored as the Int32 4 followed by
        /// those 4 bytes.
        /// </summary>
        public string ReadString()
        {
            // first read the size of it
            int size = ReadInt();
            byte[] buffer = new byte[size];
            ReadBytes(buffer);
            return Encoding.Unicode.GetString(buffer);
        }

        public void WriteString(string value)
        {
            byte[] writeBuffer = Encoding.Unicode.GetBytes(value);
            // write out the size first
            WriteInt(writeBuffer.Length);
            WriteBytes(writeBuffer);
        }

        public Guid ReadGuid()
        {
            byte[] buffer = new byte[SIZEOF_GUID];
            ReadBytes(buffer);
            return new Guid(buffer);
        }

        public void WriteGuid(Guid value)
        {
            byte[] writeBuffer = value.ToByteArray();
            WriteBytes(writeBuffer);
        }

        /// <summary>
        /// Same length-prefixed layout as strings. A stored length of 0 gives an empty array.
        /// </summary>
        public byte[] ReadBlob()
        {
            int lengthToRead = ReadInt();
            byte[] buffer = new byte[lengthToRead];
            ReadBytes(buffer);
            return buffer;
        }

        public void WriteBlob(byte[] value)
        {
            // write out the size first
            WriteInt(value.Length);
            WriteBytes(value);
        }

        public DateTime ReadDateTime()
        {
            // read from a 64 bit long according to BinaryWriter.Write docs
            byte[] buffer = new byte[sizeof(Int64)];
            ReadBytes(buffer);

            Int64 data = BitConverter.ToInt64(buffer, 0);
            // ToBinary packs the ticks together with the DateTimeKind, and FromBinary restores
            // both.
            return DateTime.FromBinary(data);
        }

        public void WriteDateTime(DateTime value)
        {
            // write into a 64 bit long according to BinaryWriter.Write docs
            Int64 data = value.ToBinary();
            byte[] writeBuffer = BitConverter.GetBytes(data);
            WriteBytes(writeBuffer);
        }


    }
}
