/*
 * Implements the RC4 stream cipher: Init builds a 256-entry permutation from a key, and Decipher
 * XORs each byte with keystream drawn from it, keeping i and j between calls so successive buffers
 * continue one stream.
 */
namespace HabboCodificación
{
    public class RC4
    {
        private int[] Table;
        private int i = 0;
        private int j = 0;

        /// <summary>
        /// The table starts all zeros, so Init must run before Decipher.
        /// </summary>
        public RC4()
        {
            this.Table = new int[0x100];
        }

        public RC4(byte[] key)
        {
            this.Table = new int[0x100];
            this.Init(key);
        }

        public void Init(byte[] key)
        {
            // An empty key makes the modulo below divide by zero.
            int keyLength = key.Length;
            this.i = 0;
            while (this.i < 0x100)
            {
                this.Table[this.i] = this.i;
                this.i++;
            }
            this.i = 0;
            this.j = 0;
            while (this.i < 0x100)
            {
                // Key bytes are reused cyclically, so a 5-byte key is read at indices 0 to 4, then
                // 0 to 4 again.
                this.j = ((this.j + this.Table[this.i]) + key[this.i % keyLength]) % 0x100;
                this.Swap(this.i, this.j);
                this.i++;
            }
            this.i = 0;
            this.j = 0;
        }

        public void Swap(int a, int b)
        {
            int temp = this.Table[a];
            this.Table[a] = this.Table[b];
            this.Table[b] = temp;
        }

        public byte[] Decipher(byte[] bytes)
        {
            int index = 0;
            byte[] buffer = new byte[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                // XOR is its own inverse, so the same method also enciphers.
                this.i = (this.i + 1) % 0x100;
                this.j = (this.j + this.Table[this.i]) % 0x100;
                this.Swap(this.i, this.j);
                index = (this.Table[this.i] + this.Table[this.j]) % 0x100;
                buffer[i] = (byte)(bytes[i] ^ this.Table[index]);
            }
            return buffer;
        }
    }
}
