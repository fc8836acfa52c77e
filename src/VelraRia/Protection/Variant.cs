/*
 * Wraps 8-, 16-, 32- and 64-bit integers in sealed classes derived from Variable that hold no
 * value field of their own. Each read goes through a private @get that calls a
 * VelraRiaSecureVariableGet function with handle, and each write goes through @set and the
 * matching Set function. @set is called only from constructors, so the code here never changes an
 * instance after construction. Signed and unsigned inputs are cast to one stored type per class,
 * and comparisons, equality and hashing are all done on that stored value.
 */
using System;

namespace VelraRia.Protection { 
    /// <summary>
    /// Keeps its value as a char through Get8/Set8; byte and sbyte inputs are cast to char on the
    /// way in and cast back on the way out.
    /// </summary>
    public sealed class SecureByte : Variable, IComparable<char>, IEquatable<char>, IComparable<byte>, IEquatable<byte>, IComparable<sbyte>, IEquatable<sbyte>,  IComparable {
		public SecureByte() { }
		/// <summary>
		/// Copies the value read from arg, not arg's handle; a null arg leaves the instance as the
		/// parameterless constructor does.
		/// </summary>
		public SecureByte(SecureByte arg) : this() { if (arg != null) @set(arg.@get()); }
		public SecureByte(char    arg) : this() { @set((char)arg); }
		public SecureByte(byte    arg) : this() { @set((char)arg); }
		public SecureByte(sbyte   arg) : this() { @set((char)arg); }
		/// <summary>
		/// Returns only 0, 1 or -1: 1 when the stored value is greater. For example, stored 'b'
		/// (98) against 'a' (97) gives 97 &lt; 98, so 1.
		/// </summary>
		public        int           CompareTo(char   value ) {
            char nv = @get(); 
            if (nv == value) return (0); 
            return ((value < nv) ? 1 : -1);
        }
        public        int           CompareTo(byte   value ) { 
            char nv = @get(); 
            if (nv == value) return (0); 
            return ((value < nv) ? 1 : -1);
        }
        public        int           CompareTo(sbyte  value ) { 
            char nv = @get(); 
            // The sbyte is compared as a char, so -1 is compared as 65535.
            if (nv == (char)value) return (0); 
            return (((char)value < nv) ? 1 : -1);
        }
		/// <summary>
		/// A null argument sorts before any instance and gives 1. Other types than char, byte,
		/// sbyte and SecureByte throw ArgumentException, so a boxed int such as 5 throws.
		/// </summary>
		public        int           CompareTo(Object obj   ) { 
			if( obj == null ) return ( 1 );

			if( obj is char) return CompareTo((char)obj);
            if( obj is byte) return CompareTo((byte)obj);
            if( obj is sbyte) return CompareTo((sbyte)obj);

            if( obj is SecureByte ) {
				SecureByte c = (SecureByte)obj; 
				return CompareTo( c.@get() );
			}
            
            throw new ArgumentException("Object is not a int8.");
		}
        
        /// <summary>
        /// Unlike CompareTo, unknown types give false instead of throwing; a boxed int 5 is false
        /// even when the stored value is 5.
        /// </summary>
        public override bool        Equals(Object obj   ) { 
			if( obj == null ) return (false);
			if( obj is char) return (@get() == (char)obj);
            if( obj is byte) return (@get() == (char)(byte)obj);
            if( obj is sbyte) return (@get() == (char)(sbyte)obj); 
			if( obj is SecureByte ) { 
				SecureByte c = (SecureByte)obj; 
				return (@get() == c.@get());
			} 
			return (false);
		}
        public        bool        Equals(char   obj) { return (@get() == obj); }
        public        bool        Equals(byte   obj) { return (@get() == obj); }
        public        bool        Equals(sbyte  obj) { return (@get() == (char)obj); }

		/// <summary>
		/// The hash comes from the stored value, so two instances that are Equals hash the same;
		/// hashing a plain number as the key still needs the converted number.
		/// </summary>
		public override int       GetHashCode(  ) { return @get().GetHashCode(); }
		public        string      ToString( IFormatProvider provider ) { return ToString(); }
		/// <summary>
		/// char.ToString yields the character itself, not its number: a stored 65 prints as "A".
		/// The provider overload above ignores its argument.
		/// </summary>
		public override string    ToString(  ) { return @get().ToString(); }

        private char @get() {
            char value;
            VelraRiaSecureVariableGet8(handle, out value);
            return value;
        }
        private void @set(char value) {
            VelraRiaSecureVariableSet8(handle, value);
        }
		public static implicit operator char(SecureByte _Right ) { return( _Right.@get() ); }
        /// <summary>
        /// In an unchecked cast only the low 8 bits survive: a stored char 300 converts to byte 44.
        /// </summary>
        public static implicit operator byte(SecureByte _Right ) { return( (byte)_Right.@get() ); }
        public static implicit operator sbyte(SecureByte _Right) { return ((sbyte)_Right.@get()); }
	};
	
    /// <summary>
    /// Stores a short; ushort inputs are reinterpreted, so ushort 65535 is stored as -1.
    /// </summary>
    public sealed class SecureInt16 : Variable, IComparable<short>, IEquatable<short>, IComparable<ushort>, IEquatable<ushort>, IComparable {
		public SecureInt16() { }
		public SecureInt16(SecureInt16 arg) : this() { if (arg != null) @set(arg.@get()); }
		public SecureInt16(short   arg) : this() { @set( (short)arg ); }
		public SecureInt16(ushort  arg) : this() { @set((short)arg); }
		public        int           CompareTo(short  value ) { 
			short nv = @get();
			if (nv == value) return (0); 
			return ((value < nv) ? 1 : -1);
		}
		/// <summary>
		/// Compares in signed terms: ushort 40000 becomes -25536, so a stored 0 gives 1.
		/// </summary>
		public        int           CompareTo(ushort value ) { 
			short nv = @get(); 
			if (nv == (short)value) return (0); 
			return (((short)value < nv) ? 1 : -1);
		}
        /// <summary>
        /// Same rules as SecureByte: null gives 1, and any type other than short, ushort or
        /// SecureInt16 throws ArgumentException.
        /// </summary>
        public        int           CompareTo(Object obj   ) { 
			if( obj == null ) return ( 1 );

            if (obj is short) return CompareTo( (short)obj );
            if (obj is ushort) return CompareTo((ushort)obj);

            if (obj is SecureInt16) {
                SecureInt16 ret = (SecureInt16)obj;
                return CompareTo( ret.@get() );
			}
            
            throw new System.ArgumentException("Object is not a int16.");
		}
        
        public override bool        Equals(Object obj  ) { 
			if( obj == null ) return (false);
            if (obj is short) return (@get() == (short)obj);
            if (obj is ushort ) return (@get() == (short)(ushort)obj);

			if( obj is SecureInt16 ) { 
				SecureInt16 comp = (SecureInt16)obj; 
				return ( @get() == comp.@get() );
			} 
			return (false);
		}
        public        bool        Equals(short  obj  ) { return(@get() == obj);}
        public        bool        Equals(ushort obj) { return (@get() == (short)obj); }

		public override int       GetHashCode(  ) { return( @get().GetHashCode() ); }
		public        string      ToString( IFormatProvider provider ) { return( ToString() ); }
		public override string    ToString(  ) { return( @get().ToString() ); }
        private short @get() {
            short value;
            VelraRiaSecureVariableGet16(handle, out value);
            return value;
        }
        private void @set(short value) {
            VelraRiaSecureVariableSet16(handle, (Int16)value);
        }
		public static implicit operator short(SecureInt16 _Right ) { return _Right.@get(); }
        /// <summary>
        /// Reverses the ushort cast: a stored -1 converts to 65535.
        /// </summary>
        public static implicit operator ushort(SecureInt16 _Right) { return (ushort)_Right.@get(); }
    };
	
    /// <summary>
    /// Stores an Int32; a UInt32 such as 4000000000 is cast to -294967296 in the default unchecked
    /// context.
    /// </summary>
    public sealed class SecureInt32 : Variable, IComparable<Int32>, IEquatable<Int32>, IComparable<UInt32>, IEquatable<UInt32>, IComparable {
		public SecureInt32( )                { } 
		public SecureInt32( SecureInt32 arg): this() { if (arg != null) @set(arg.@get()); }
        public SecureInt32(Int32  arg) : this() { @set(arg); }
		public SecureInt32(UInt32 arg) : this() { @set((int)arg); }
		public        int           CompareTo(Int32  value ) { 
			Int32 nv = @get();
			if (nv == value) return (0); 
			return ((value < nv) ? 1 : -1);
		}
		/// <summary>
		/// The UInt32 is compared as signed: 3000000000 becomes -1294967296, so a stored 0 gives 1.
		/// </summary>
		public        int           CompareTo(UInt32 value ) { 
			Int32 nv = @get();
			if (nv == (Int32)value) return (0); 
			return (((Int32)value < nv) ? 1 : -1);
		}
        /// <summary>
        /// Only Int32, UInt32 and SecureInt32 are accepted; a boxed long or short throws
        /// ArgumentException.
        /// </summary>
        public        int           CompareTo(Object obj   ) { 
			if( obj == null ) return ( 1 );

            if (obj is Int32) return CompareTo((Int32)obj);
            if (obj is UInt32) return CompareTo((UInt32)obj);        

			if( obj is SecureInt32 ) {
				SecureInt32 c = (SecureInt32)obj;
				return CompareTo(c.@get());
			} 
            
            throw new ArgumentException("Object is not a int32.");
		}
        
        /// <summary>
        /// A boxed long 5 gives false here even when the stored value is 5, because only Int32 and
        /// UInt32 are matched.
        /// </summary>
        public override bool        Equals(Object obj   ) {
            if (obj == null) return (false);
            if (obj is Int32) return (@get() == (Int32)obj);
            if (obj is UInt32) return (@get() == (Int32)(UInt32)obj);

            if (obj is SecureInt32) {
                SecureInt32 comp = (SecureInt32)obj;
                return (@get() == comp.@get());
            }
			return (false);
		}
        public        bool        Equals(Int32 obj) { return (@get() == obj); }
        public        bool        Equals(UInt32 obj) { return (@get() == (Int32)obj); }

		public override int       GetHashCode(  ) { return( @get().GetHashCode() ); }
		public        string      ToString( IFormatProvider provider ) { return( ToString() ); }
		public override string    ToString(  ) { return( @get().ToString() ); }
        private Int32 @get() {
            Int32 value;
            VelraRiaSecureVariableGet32(handle, out value);
            return (value);
        }
        private void @set(Int32 value){
            VelraRiaSecureVariableSet32(handle, value);
        }
		public static implicit operator Int32(SecureInt32 _Right ) { return( _Right.@get() ); }
        /// <summary>
        /// A stored -1 converts to 4294967295.
        /// </summary>
        public static implicit operator UInt32(SecureInt32 _Right) { return ((UInt32)_Right.@get()); }
	};
	
    /// <summary>
    /// Stores a long; ulong.MaxValue is stored as -1.
    /// </summary>
    public sealed class SecureInt64 : Variable, IComparable<long>, IEquatable<long>, IComparable<ulong>, IEquatable<ulong>, IComparable {
		public SecureInt64() { }
		public SecureInt64(SecureInt64 arg) : this() { if (arg != null) @set(arg.@get()); }
		public SecureInt64( long   arg) : this() { @set(arg); }
		public SecureInt64( ulong  arg) : this() { @set((long)arg); }
		public        int           CompareTo(long   value ) { 
			long nv = @get();
			if (nv == value) return (0); 
			return ((value < nv) ?  1 : -1);		
		}
		/// <summary>
		/// The ulong is compared as signed: 9223372036854775808 becomes long.MinValue, so any other
		/// stored value gives 1.
		/// </summary>
		public        int           CompareTo(ulong  value ) { 
			long nv = @get(); 
			if (nv == (long)value) return (0); 
			return (((long)value < nv) ?  1 : -1);		
		}
		/// <summary>
		/// Null gives 1; any type other than long, ulong or SecureInt64 throws ArgumentException.
		/// </summary>
		public        int           CompareTo(Object obj   ) { 
			if( obj == null ) return ( 1 );

            if (obj is long) return CompareTo((long)obj);
            if (obj is ulong) return CompareTo((ulong)obj);     

			if( obj is SecureInt64 ) { 
				SecureInt64 c = (SecureInt64)obj;
				return CompareTo( c.@get() ); 
			} 
            
            throw new ArgumentException("Object is not a int64.");
		}
        
        public override bool	    Equals(Object obj ) {
            if (obj == null) return (false);
            if (obj is long) return (@get() == (long)obj);
            if (obj is ulong) return (@get() == (long)(ulong)obj);

            if (obj is SecureInt64) {
				SecureInt64 comp = (SecureInt64)obj;
				return ( @get() == comp.@get()  );
			} 
			return (false);
		}
        public        bool	    Equals(long obj) { return (@get() == (long)obj); }
        /// <summary>
        /// Uses the same reinterpretation, so Equals(ulong.MaxValue) is true when the stored value
        /// is -1.
        /// </summary>
        public        bool      Equals(ulong obj) { return (@get() == (long)obj); }
		public override int     GetHashCode() { return @get().GetHashCode(); }
		public        string    ToString( IFormatProvider provider ) { return ToString(); }
		public override string  ToString(  ) { return( @get().ToString() ); }
        private long            @get() {
            long value;
            VelraRiaSecureVariableGet64(handle, out value);
            return value;
        }
        private void            @set(long value) {
            VelraRiaSecureVariableSet64(handle, value);
        }
		public static implicit operator long (SecureInt64 _Right ) {return( _Right.@get() ); }
        public static implicit operator ulong(SecureInt64 _Right) { return ((ulong)_Right.@get()); }
    };
}
