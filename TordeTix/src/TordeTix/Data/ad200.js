function updateNetwork() {
  var fixed = List('par_dhcp').Value == 0;
  Ip4('par_ip').Enable = fixed;
  Ip4('par_netmask').Enable = fixed;
}
function updateInput() {
  Scalar('par_temp_offset').Enable = List('par_input_type').Value == 2;
}
