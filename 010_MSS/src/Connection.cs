namespace MSS
{
}
