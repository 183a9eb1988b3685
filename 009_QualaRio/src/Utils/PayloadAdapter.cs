/*
 * Maps a protobuf GenericLoad onto a ConnectionLoad. Header fields are copied straight across,
 * loads with no end get end equal to start, tributary widths are copied only for four load types,
 * and each load component becomes an active ConnectionLoadComponent.
 */
using BCCalcProductBasicProto;
using ProtoBuf;

namespace QualaRio.Utils
{
     public static class PayloadAdapter
    {
        /// <summary>
        /// Converts proto load into load class.
        /// </summary>
        public static QualaRio.Connections.ConnectionLoad ConvertLoad(AlveRen.GenericLoad protoload)
        {
            QualaRio.Connections.ConnectionLoad load = new Connections.ConnectionLoad();

            load.loadType = protoload.loadType;
            load.description = protoload.load.description;
            load.tag = protoload.load.loadID;
            load.rightTopReference = protoload.load.bReferenceRight;
            load.SideLoadLocation = protoload.load.sideLoadTypeEnum;
            load.start = protoload.load.start;
            load.end = protoload.load.end;

            if (LoadUtils.LoadHasNoEnd(protoload.loadType))
            {
                // For load types that LoadUtils reports as having no end, end is overwritten with
                // start so the load spans zero length.
                load.end = protoload.load.start;
            }

            //Handle Load Axially Bearing
            load.isSetOCS_Tributary = false;
            // These defaults stand when tributary is null or the load type is not one of the four
            // listed below.
            load.OCS_Tributary = 0f;
            load.OCS_Tributary_Front = 0f;
            load.OCS_Tributary_Back = 0f;

            if (protoload.tributary != null)
            {
                if (protoload.loadType == AlveRen.GenericLoadType.LT_AxialLoad ||
                    protoload.loadType == AlveRen.GenericLoadType.LT_AreaLoad ||
                    protoload.loadType == AlveRen.GenericLoadType.BRACED_WALL_POINT ||
                    protoload.loadType == AlveRen.GenericLoadType.BRACED_WALLS_CORNER)
                {
                    load.isSetOCS_Tributary = protoload.tributary.bSetTributary;
                    load.OCS_Tributary = protoload.tributary.tributary;
                    // The left tributary maps to Back and the right to Front.
                    load.OCS_Tributary_Back = protoload.tributary.tributaryLeft;
                    load.OCS_Tributary_Front = protoload.tributary.tributaryRight;
                }
            }

            foreach(var component in protoload.load.loadComponentColl)
            {
                // Every component is marked active whatever its source; start and end values are
                // copied unchanged.
                load.components.Add(new Connections.ConnectionLoadComponent()
                {
                    loadComponentTypeEnum = component.loadComponentTypeEnum,
                    startValue = component.startValue,
                    endValue = component.endValue,
                    isActiveLoad = true
                });
            }

            return load;

        }
    }
}
