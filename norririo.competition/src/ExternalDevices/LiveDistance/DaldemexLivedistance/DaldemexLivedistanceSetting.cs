namespace norririo.competition.ExternalDevices.LiveDistance.DaldemexLivedistance
{
}
