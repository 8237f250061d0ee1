/*
 * Checks the app's rules for dates, compass points, wind arrows and number parsing, and
 * SettingsService's unit and sea-level conversions. NewSettings registers a cache in Splat's
 * Locator that keeps nothing and builds the service on an ISimoApi that DispatchProxy creates from
 * SimoUnits. Units and conversions therefore come from the fixed lists below. The conversion tests
 * then set a chosen unit or reference on the loaded settings and read the converted amount and its
 * symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.Services;
using Splat;
using Xunit;

namespace obsaVel.Tests
{
    /// <summary>
    /// Putting the tests in the Splat collection keeps xUnit from running them in parallel with
    /// other tests that change the global Locator.
    /// </summary>
    [Collection("Splat")]
    public class RulesTests
    {
        [Fact]
        public void WireDatesAreUtcAndBothFormsAgree()
        {
            var instant = new DateTime(2024, 5, 13, 14, 30, 0, DateTimeKind.Utc);
            // The same instant arrives as a UTC text stamp or as milliseconds since the Unix
            // epoch: 1715610600000 ms is 2024-05-13 14:30:00 UTC.
            var fromString = DateTimeHelper.GetDateTimeFromUtc("2024-05-13 14:30:00");
            var fromEpoch = DateTimeHelper.GetDateTimeFromUtc(1715610600000d);

            Assert.Equal(instant, fromString);
            Assert.Equal(DateTimeKind.Utc, fromString.Kind);
            Assert.Equal(fromString, fromEpoch);
            Assert.Equal("14:30 GMT", fromEpoch.ToGMTTimeFormat(CultureInfo.GetCultureInfo("es")));
            // In Spanish culture the long form has the weekday name, a day-first date and a
            // 24-hour time, all with the GMT suffix.
            Assert.Equal("lunes 13/05/2024 14:30 GMT", DateTimeHelper.ToGMTFormat(fromString, CultureInfo.GetCultureInfo("es")));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("13/05/2024 14:30")]
        public void MissingOrUnreadableDateIsMinValue(string wire)
        {
            // A day-first text is rejected, and epoch 0 gives MinValue instead of 1970-01-01, so
            // every one of these means no date.
            Assert.Equal(DateTime.MinValue, DateTimeHelper.GetDateTimeFromUtc(wire));
            Assert.Equal(DateTime.MinValue, DateTimeHelper.GetDateTimeFromUtc(0d));
        }

        [Theory]
        [InlineData(0, "N")]
        [InlineData(22, "N")]
        [InlineData(23, "NE")]
        [InlineData(90, "E")]
        [InlineData(200, "S")]
        [InlineData(-90, "W")]
        [InlineData(350, "N")]
        public void CompassPointIsTheNearestOfEight(double degrees, string point)
        {
            // Eight 45° sectors are centred on the points: 22 is still N while 23 passes 22.5 into
            // NE, 200 falls in S (157.5 to 202.5), -90 wraps to W and 350 back to N.
            Assert.Equal(point, UnitConversionExtension.CompassPointByDegrees(degrees));
        }

        [Theory]
        [InlineData(0, 180)]
        [InlineData(90, 270)]
        [InlineData(270, 90)]
        [InlineData(-10, 170)]
        [InlineData(540, 0)]
        public void ArrowPointsWhereTheWindGoes(double from, double arrow)
        {
            // The arrow is the wind's from-direction plus 180, folded into [0, 360): 270 gives
            // 450, which folds to 90; -10 gives 170; 540 gives 720, which folds to 0. Results are
            // compared to 6 decimals.
            Assert.Equal(arrow, from.GetRotatedFixedValue(), 6);
        }

        [Theory]
        [InlineData("1.25", 1.25)]
        [InlineData("-3", -3d)]
        [InlineData(" 2e1 ", 20d)]
        [InlineData("1,5", null)]
        [InlineData("abc", null)]
        [InlineData("", null)]
        [InlineData(null, null)]
        public void NumbersAreReadInvariant(string text, double? expected)
        {
            // Both overloads must agree. The nullable form gives null on failure, and the out form
            // returns false and leaves 0. Invariant reading allows spaces around the number and an
            // exponent, but not a comma as decimal separator.
            Assert.Equal(expected, text.DoubleTryParse());
            Assert.Equal(expected.HasValue, text.DoubleTryParse(out var value));
            Assert.Equal(expected ?? 0, value);
            if (expected.HasValue)
                Assert.Equal(expected, expected.Value.ToDoubleString().DoubleTryParse());
        }

        // The SIMO unit lists as the server sends them: rows [unit, magnitude], the first row of a
        // magnitude being its default, and conversions to a reference unit.
        public class SimoUnits : DispatchProxy
        {
            /// <summary>
            /// DispatchProxy sends every ISimoApi call here. Only GetUnits and UnitConversions are
            /// answered, so any other call throws and fails the test.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(ISimoApi.GetUnits))
                    return Task.FromResult(new List<List<string>>
                    {
                        new List<string> { "METER", "SeaLevel" }, new List<string> { "METER", "Hm0" }, new List<string> { "FEET", "Hm0" },
                        new List<string> { "KILOMETER_PER_HOUR", "WindSpeed" }, new List<string> { "KNOT", "WindSpeed" },
                        new List<string> { "CELSIUS_DEGREE", "WaterTemp" }, new List<string> { "CELSIUS_DEGREE", "AirTemp" },
                    });
                if (method.Name == nameof(ISimoApi.UnitConversions))
                    return Task.FromResult(new List<UnitConversion>
                    {
                        new UnitConversion { TagName = "METER", Offset = 0, Multiplier = 1, Divisor = 1, Reference = "METER", Symbol = "m" },
                        new UnitConversion { TagName = "FEET", Multiplier = 0.3048, Reference = "METER", Symbol = "ft" },
                        new UnitConversion { TagName = "METER_PER_SECOND", Reference = "METER_PER_SECOND", Symbol = "m/s" },
                        new UnitConversion { TagName = "KILOMETER_PER_HOUR", Multiplier = 1, Divisor = 3.6, Reference = "METER_PER_SECOND", Symbol = "km/h" },
                        new UnitConversion { TagName = "KNOT", Multiplier = 1852, Divisor = 3600, Reference = "METER_PER_SECOND", Symbol = "kn" },
                        new UnitConversion { TagName = "CELSIUS_DEGREE", Reference = "CELSIUS_DEGREE", Symbol = "ºC" },
                        new UnitConversion { TagName = "FAHRENHEIT_DEGREE", Offset = -32, Multiplier = 5, Divisor = 9, Reference = "CELSIUS_DEGREE", Symbol = "ºF" },
                    });
                throw new NotSupportedException(method.Name);
            }
        }

        /// <summary>
        /// Save drops the data and Load returns default, so nothing cached by one test can reach
        /// another.
        /// </summary>
        class NoCache : ICacheService
        {
            public void Save<T>(T data, string name) { }
            public T Load<T>(string name, TimeSpan cacheTime = default) => default;
        }

        static async Task<SettingsService> NewSettings()
        {
            // The empty cache is registered before the service is built and loaded.
            Locator.CurrentMutable.RegisterConstant<ICacheService>(new NoCache());
            var service = new SettingsService(DispatchProxy.Create<ISimoApi, SimoUnits>());
            service.LoadSettings();
            // Awaiting the fetch means the conversions are ready before any test asks for a value.
            await service.GetUnitsAsync(CancellationToken.None);
            return service;
        }

        [Theory]
        [InlineData("36", "WindSpeed", "KILOMETER_PER_HOUR", null, 36d, "km/h")]
        [InlineData("36", "WindSpeed", "KILOMETER_PER_HOUR", "KNOT", 19.43844, "kn")]
        [InlineData("10", "WindSpeed", "METER_PER_SECOND", "KNOT", 19.43844, "kn")]
        [InlineData("2", "Hm0", "METER", "FEET", 6.561680, "ft")]
        [InlineData("20", "WaterTemp", "CELSIUS_DEGREE", "FAHRENHEIT_DEGREE", 68d, "ºF")]
        [InlineData("n/a", "WindSpeed", "KILOMETER_PER_HOUR", null, null, null)]
        public async Task ValuesAreShownInTheChosenUnit(string value, string magnitude, string sentIn, string chosen, double? expected, string symbol)
        {
            var service = await NewSettings();
            // The test relies on LoadSettings handing back the settings the service reads. Only
            // the magnitude under test gets a chosen unit. When chosen is null the default stays,
            // kilometres per hour here, so 36 is shown as 36 km/h.
            var settings = service.LoadSettings();
            if (chosen != null && magnitude == "WindSpeed")
                settings.WindVelocity = chosen;
            if (chosen != null && magnitude == "Hm0")
                settings.SurfLevel = chosen;
            if (chosen != null && magnitude == "WaterTemp")
                settings.SeaTemperature = chosen;

            // 36 km/h is 10 m/s, and 10 × 3600 ÷ 1852 ≈ 19.43844 kn; 2 m ÷ 0.3048 ≈ 6.56168 ft; 20
            // × 9 ÷ 5 + 32 = 68 ºF. METER_PER_SECOND is missing from the unit rows yet still
            // converts through its conversion row. An unreadable value gives neither amount nor
            // symbol.
            var shown = service.GetPredictionValue(value, magnitude, sentIn);

            Assert.Equal(expected.HasValue, shown.Ammount.HasValue);
            if (expected.HasValue)
                Assert.Equal(expected.Value, shown.Ammount.Value, 4);
            Assert.Equal(symbol, shown.Unit);
        }

        [Theory]
        [InlineData(SeaLevelReference.NivelMedio, SeaLevelReference.CeroRedmar, "2150", "0.5", 3.15)]
        [InlineData(SeaLevelReference.NivelMedio, SeaLevelReference.CeroHidrografico, "2150", "0.5", 3.45)]
        [InlineData(SeaLevelReference.CeroHidrografico, SeaLevelReference.NivelMedio, "2150", "0.5", -1.45)]
        [InlineData(SeaLevelReference.CeroRedmar, SeaLevelReference.CeroRedmar, "2150", "0.5", 1)]
        [InlineData(SeaLevelReference.NivelMedio, SeaLevelReference.CeroRedmar, null, "0.5", 1)]
        public async Task SeaLevelIsMovedToTheChosenReference(SeaLevelReference sentIn, SeaLevelReference chosen, string nivelMedioMm, string ceroHidrografico, double expected)
        {
            var service = await NewSettings();
            service.LoadSettings().SeaLevelReference = chosen;
            // NivelMedio is read in millimetres, so 2150 counts as 2.15 m.
            var zeros = new StationZerosInfo { NivelMedio = nivelMedioMm, CeroHidrografico = ceroHidrografico, CotaCero = "0.2" };

            // Going from NivelMedio to CeroRedmar adds 2.15, so 1 becomes 3.15. Going to
            // CeroHidrografico gives 3.45, which matches 1 + 2.15 + 0.5 − 0.2. The reverse move
            // subtracts the same 2.45, giving −1.45. The same reference on both sides, or no
            // NivelMedio, leaves 1 unchanged.
            Assert.Equal(expected, service.GetSealLevelReferenceValue("1.0", zeros, sentIn).Ammount.Value, 6);
            // Without zeros the reading passes through unchanged, and an empty reading has no
            // amount.
            Assert.Equal(1.0, service.GetSealLevelReferenceValue("1.0", null, sentIn).Ammount.Value, 6);
            Assert.Null(service.GetSealLevelReferenceValue("", zeros, sentIn).Ammount);
        }
    }
}
