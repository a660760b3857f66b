// Stand-in for DirectShowLib.BDA: the tuning spaces, locators and network provider classes that
// DevInfo sets up. Without a device nothing is tuned, so every setting is accepted with S_OK.
using System;

namespace DirectShowLib.BDA
{
    public enum DVBSystemType
    {
        Cable = 0,
        Satellite = 1,
        Terrestrial = 2
    }

    public enum TunerInputType
    {
        Cable = 0,
        Antenna = 1
    }

    public enum FECMethod
    {
        MethodNotSet = -1
    }

    public enum BinaryConvolutionCodeRate
    {
        RateNotSet = -1
    }

    public enum ModulationType
    {
        ModNotSet = -1
    }

    public interface ILocator
    {
        int put_CarrierFrequency(int Frequency);
        int put_InnerFEC(FECMethod FEC);
        int put_InnerFECRate(BinaryConvolutionCodeRate FEC);
        int put_OuterFEC(FECMethod FEC);
        int put_OuterFECRate(BinaryConvolutionCodeRate FEC);
        int put_Modulation(ModulationType Modulation);
        int put_SymbolRate(int Rate);
    }

    public interface IATSCLocator : ILocator
    {
        int put_PhysicalChannel(int PhysicalChannel);
        int put_TSID(int TSID);
    }

    public interface ITuningSpace
    {
        int put_UniqueName(string Name);
        int put_FriendlyName(string Name);
        int put__NetworkType(Guid NetworkTypeGuid);
        int put_DefaultLocator(ILocator LocatorVal);
    }

    public interface IDVBTuningSpace : ITuningSpace
    {
        int put_SystemType(DVBSystemType SysType);
    }

    public interface IDVBSTuningSpace : IDVBTuningSpace
    {
    }

    public interface IATSCTuningSpace : ITuningSpace
    {
        int put_MaxChannel(int MaxChannelVal);
        int put_MaxMinorChannel(int MaxMinorChannelVal);
        int put_MinChannel(int MinChannelVal);
        int put_MinMinorChannel(int MinMinorChannelVal);
        int put_MinPhysicalChannel(int MinPhysicalChannelVal);
        int put_InputType(TunerInputType InputTypeVal);
    }

    public interface ITuner
    {
        int put_TuningSpace(ITuningSpace TuningSpace);
    }

    /// <summary>Accepts every setting of the tuning spaces below.</summary>
    public class TuningSpace : IDVBSTuningSpace, IATSCTuningSpace
    {
        /// <summary>
        /// Each setter ignores its argument, stores nothing and returns 0. A Windows tuning space
        /// object keeps the values, and no single object type there offers both the DVB and the
        /// ATSC interfaces as this class does.
        /// </summary>
        public int put_UniqueName(string Name) => 0;
        public int put_FriendlyName(string Name) => 0;
        public int put__NetworkType(Guid NetworkTypeGuid) => 0;
        public int put_DefaultLocator(ILocator LocatorVal) => 0;
        public int put_SystemType(DVBSystemType SysType) => 0;
        public int put_MaxChannel(int MaxChannelVal) => 0;
        public int put_MaxMinorChannel(int MaxMinorChannelVal) => 0;
        public int put_MinChannel(int MinChannelVal) => 0;
        public int put_MinMinorChannel(int MinMinorChannelVal) => 0;
        public int put_MinPhysicalChannel(int MinPhysicalChannelVal) => 0;
        public int put_InputType(TunerInputType InputTypeVal) => 0;
    }

    public class DVBTuningSpace : TuningSpace
    {
    }

    public class DVBSTuningSpace : TuningSpace
    {
    }

    public class ATSCTuningSpace : TuningSpace
    {
    }

    /// <summary>Accepts every setting of the locators below.</summary>
    public class Locator : IATSCLocator
    {
        public int put_CarrierFrequency(int Frequency) => 0;
        public int put_InnerFEC(FECMethod FEC) => 0;
        public int put_InnerFECRate(BinaryConvolutionCodeRate FEC) => 0;
        public int put_OuterFEC(FECMethod FEC) => 0;
        public int put_OuterFECRate(BinaryConvolutionCodeRate FEC) => 0;
        public int put_Modulation(ModulationType Modulation) => 0;
        public int put_SymbolRate(int Rate) => 0;
        public int put_PhysicalChannel(int PhysicalChannel) => 0;
        public int put_TSID(int TSID) => 0;
    }

    public class DVBTLocator : Locator
    {
    }

    public class DVBSLocator : Locator
    {
    }

    public class DVBCLocator : Locator
    {
    }

    public class ATSCLocator : Locator
    {
    }

    /// <summary>
    /// This is a plain empty class, so casting it to a filter interface fails. In DirectShowLib,
    /// creating it makes the COM network provider filter.
    /// </summary>
    public class DVBTNetworkProvider
    {
    }

    public class DVBSNetworkProvider
    {
    }

    public class DVBCNetworkProvider
    {
    }
}
